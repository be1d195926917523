namespace Bellaria.GameServices
{
    /// <summary>
    /// The achievements the game opens through BellariaGameService.
    /// </summary>
    public enum AchieventType
    {
        Fly5000Meters,
        Drive10000Meters,
        Canyon,
        Winter,
        Monster,
        Thunder,
        Rally,
        Open100Boxes
    }
}
