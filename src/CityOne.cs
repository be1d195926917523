/// <summary>
/// The City episode is always available, whatever its purchase or packet state, and lowers
/// PacketsNeeded to 5. It has its own first-level distance constant and level folder, and shares
/// the 10 percent growth, the divider 42 and the gravel sounds with the other episodes.
/// </summary>
public class CityOne : Episode
{

    public override Enums.Episode Code { get { return Enums.Episode.CityOne; } }

    public override string Name { get { return "City"; } }

    public override int PacketsNeeded { get { return 5; } }

    public override bool Available { get { return true; } }

    public override float FirstLevelTargetDistance { get { return Constants.CITYONE_TARGET_DISTANCE; } }

    public override float TargetDistancePercentualIncrease { get { return 10f; } }

    public override float TargetDistanceDivider { get { return 42f; } }

    public override string LevelFolder { get { return "Episodes/Cityone/Levels"; } }

    public override string TireEffectPath { get { return "Sounds/FX/suti_gravel"; } }

    public override string BrakeEffectPath { get { return "Sounds/FX/jarrutus_gravel"; } }
}
