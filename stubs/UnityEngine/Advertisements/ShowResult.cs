// Stand-in for Unity Ads' show results (UnityEngine.Advertisements.ShowResult).
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
