/*
 * Defines the fixed settings of the Winter episode: its code, its display name, its first-level
 * distance from WINTERONE_TARGET_DISTANCE, the growth values for later levels, its own level
 * folder and its gravel sound paths.
 */
using System.Linq;

public class WinterOne : Episode
{
    public override Enums.Episode Code { get { return Enums.Episode.WinterOne; } }

    public override string Name { get { return "Winter"; } }

	public override bool Available
	{
		get {
			if (Bought) return true;
		    // The packet count comes from the matching progression entry, and a missing entry
		    // counts as 0. Reaching PacketsNeeded (10 by default) unlocks the episode, as does
		    // buying it.
		    int packetCount = PlayerProgression.Episodes.Where(x => x.Code == Enums.Episode.WinterOne).Select(x => x.PacketCount).FirstOrDefault();
			if(packetCount >= PacketsNeeded) return true;
		    return false;
		}
	}

    public override float FirstLevelTargetDistance { get { return Constants.WINTERONE_TARGET_DISTANCE; } }

    public override float TargetDistancePercentualIncrease { get { return 10f; } }

    public override float TargetDistanceDivider { get { return 42f; } }

    public override string LevelFolder { get { return "Episodes/WinterOne/Levels"; } }

    public override string TireEffectPath { get { return "Sounds/FX/suti_gravel"; } }

    public override string BrakeEffectPath { get { return "Sounds/FX/jarrutus_gravel"; } }
}
