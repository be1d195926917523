// Stand-in for the Chartboost SDK's impression errors (ChartboostSDK.CBImpressionError): no load fails here, so it has none.
namespace ChartboostSDK
{
    public enum CBImpressionError
    {
    }
}
