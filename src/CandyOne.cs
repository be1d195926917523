/*
 * Defines the fixed settings of the Candy episode: its code, its display name, its first-level
 * distance from CANDYONE_TARGET_DISTANCE, the growth values for later levels, its level folder and
 * its gravel sound paths.
 */
using System.Linq;

public class CandyOne : Episode
{
    public override Enums.Episode Code { get { return Enums.Episode.CandyOne; } }

    public override string Name { get { return "Candy"; } }

	public override bool Available
	{
		get {
			if (Bought) return true;
		    // When no progression entry has this code, FirstOrDefault yields 0 and the episode
		    // stays locked unless bought. Otherwise 10 packets (the Episode default) unlock it.
		    int packetCount = PlayerProgression.Episodes.Where(x => x.Code == Enums.Episode.CandyOne).Select(x => x.PacketCount).FirstOrDefault();
			if(packetCount >= PacketsNeeded) return true;
		    return false;
		}
	}

    public override float FirstLevelTargetDistance { get { return Constants.CANDYONE_TARGET_DISTANCE; } }

    public override float TargetDistancePercentualIncrease { get { return 10f; } }

    public override float TargetDistanceDivider { get { return 42f; } }

    public override string LevelFolder { get { return "Episodes/CanyonOne/Levels"; } }

    public override string TireEffectPath { get { return "Sounds/FX/suti_gravel"; } }

    public override string BrakeEffectPath { get { return "Sounds/FX/jarrutus_gravel"; } }
}
