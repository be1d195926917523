/*
 * Describes the monster truck as a Vehicle: unlock cost, prefab and resource path, display keys,
 * RPM range and its tuning settings. It counts as available once bought, or once the player's
 * progression entry with ID Second holds at least 10 packets. Each read of CarSettings builds a
 * new MonsterTruckOneSettings.
 */
using UnityEngine;
using System.Linq;

public class MonsterTruckOneCar : Vehicle {

	public override int PacketsNeeded {
		get { return 10; }
	}

	public override string PrefabName {
		get { return "MonsterTruckOneCar"; }
	}

	public override bool Available {
		get {
			if (Bought) {
				return true;
			}
			// FirstOrDefault yields 0 when no entry with this ID exists, so the vehicle then stays
			// unavailable unless bought.
			int packetCount = PlayerProgression.Vehicles.Where (x => x.GetID () == Enums.Vehicle.Second).Select (x => x.PacketCount).FirstOrDefault ();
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
		get { return "Monster Truck"; }
	}

	public override string DescriptionLanguageKey {
		get { return "Vehicle.FirstDescription"; }
	}

	public override BaseCarSettings CarSettings {
		get { return new MonsterTruckOneSettings (); }
	}

	public override string Path {
		get { return "Vehicles/MonstertruckOne"; }
	}

	public override float MinRpm {
		get { return 0.05f; }
	}

	public override float MaxRpm {
		get { return 0.15f; }
	}

	public override Enums.Vehicle GetID ()
	{
		return Enums.Vehicle.Second;
	}
}
