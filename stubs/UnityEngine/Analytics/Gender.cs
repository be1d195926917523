// Stand-in for Unity Analytics' user genders (UnityEngine.Analytics.Gender).
namespace UnityEngine.Analytics
{
    public enum Gender
    {
        Male,
        Female,
        Unknown
    }
}
