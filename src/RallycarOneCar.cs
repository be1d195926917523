/*
 * Describes the rally car as a Vehicle: unlock cost, prefab and resource path, display keys, RPM
 * range and its tuning settings. It is available once bought, or once the progression entry with
 * ID Fourth holds at least 30 packets. CarSettings returns a fresh RallycarOneSettings on each
 * read.
 */
using UnityEngine;
using System.Linq;

public class RallycarOneCar : Vehicle {
	
	public override int PacketsNeeded {
		get { return 30; }
	}

	public override string PrefabName {
		get { return "RallyCarOne"; }
	}
	
	public override bool Available {
		get {
			if (Bought) {
				return true;
			}
			// With no matching entry FirstOrDefault gives 0, which is below 30.
			int packetCount = PlayerProgression.Vehicles.Where (x => x.GetID () == Enums.Vehicle.Fourth).Select (x => x.PacketCount).FirstOrDefault ();
			if (packetCount >= PacketsNeeded) {
				return true;
			} else {
				return false;
			}
		}
	}
	
	public override string LanguageKey {
		get { return "Vehicle.First"; }
	}

	public override string Name {
		get { return "Rally Car"; }
	}
	
	public override string DescriptionLanguageKey {
		get { return "Vehicle.FirstDescription"; }
	}

	public override BaseCarSettings CarSettings {
		get { return new RallycarOneSettings (); }
	}

	public override string Path {
		get { return "Vehicles/RallyCarOne"; }
	}

	public override float MinRpm {
		get { return 0.25f; }
	}
	
	public override float MaxRpm {
		get { return 0.55f; }
	}

	public override Enums.Vehicle GetID ()
	{
		return Enums.Vehicle.Fourth;
	}
}
