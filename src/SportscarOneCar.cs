/*
 * Describes the sports car as a Vehicle: unlock cost, prefab and resource path, display keys, RPM
 * range and its tuning settings. It is available once bought, or once the progression entry with
 * ID Third holds at least 20 packets. CarSettings returns a fresh SportscarOneSettings on each
 * read.
 */
using UnityEngine;
using System.Linq;

public class SportscarOneCar : Vehicle {
	
	public override int PacketsNeeded {
		get { return 20; }
	}

	public override string PrefabName {
		get { return "SportscarOne"; }
	}
	
	public override bool Available {
		get {
			if (Bought) {
				return true;
			}
			// A missing entry gives 0 packets through FirstOrDefault, so the car stays locked
			// unless bought.
			int packetCount = PlayerProgression.Vehicles.Where (x => x.GetID () == Enums.Vehicle.Third).Select (x => x.PacketCount).FirstOrDefault ();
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
	
	public override string DescriptionLanguageKey {
		get { return "Vehicle.FirstDescription"; }
	}

	public override string Name {
		get { return "Sports Car"; }
	}

	public override BaseCarSettings CarSettings {
		get { return new SportscarOneSettings (); }
	}

	public override string Path {
		get { return "Vehicles/SportsCarOne"; }
	}

	public override float MinRpm {
		get { return 0.65f; }
	}
	
	public override float MaxRpm {
		get { return 0.85f; }
	}

	public override Enums.Vehicle GetID ()
	{
		return Enums.Vehicle.Third;
	}
}
