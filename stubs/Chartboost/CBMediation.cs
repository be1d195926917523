// Stand-in for the Chartboost SDK's mediation names (ChartboostSDK.CBMediation).
namespace ChartboostSDK
{
    public enum CBMediation
    {
        AdMob
    }
}
