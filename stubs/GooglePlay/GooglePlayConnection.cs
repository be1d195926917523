// Stand-in for the Google Play plug-in's GooglePlayConnection: nobody signs in here, so it is never connected.
public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public bool IsConnected
    {
        get
        {
            return false;
        }
    }
}
