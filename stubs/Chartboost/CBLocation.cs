// Stand-in for the Chartboost SDK's ad locations (ChartboostSDK.CBLocation).
namespace ChartboostSDK
{
    public enum CBLocation
    {
        Default
    }
}
