/*
 * Base for a vehicle. Subclasses supply its identity, prefab, tuning and availability rules, while
 * this class holds the saved level, packet count and purchase state. Load copies saved values
 * through the setters, and each accepted change to Bought, Level or PacketCount raises
 * OnStatsUpdated when a handler is attached; the upgrade counters raise nothing. BounceForce reads
 * the live car's rigidbody.
 */
using UnityEngine;

public abstract class Vehicle
{
    private bool _bought;
    private int _level;
    private int _packetCount;
    
    public abstract Enums.Vehicle GetID();

    public abstract bool Available { get; }

    public abstract int PacketsNeeded { get; }

    public abstract string PrefabName { get; }

    public abstract string Path { get; }

    public abstract BaseCarSettings CarSettings { get; }

    public abstract string LanguageKey { get; }

    public abstract string DescriptionLanguageKey { get; }

    public abstract float MinRpm { get; }

    public abstract float MaxRpm { get; }

    public abstract string Name { get; }

    public void Load(SerializableVehicle vehicle)
    {
        Level = vehicle.Level;
        PacketCount = vehicle.PacketCount;
        Bought = vehicle.Bought;
    }

    #region Getters and Setters

    public bool Bought
    {
        get { return _bought; }
        set
        {
            _bought = value;
            if (OnStatsUpdated != null) OnStatsUpdated(this);
        }
    }

    public int Level
    {
        get { return _level; }
        set
        {
            // Values at or above VEHICLE_MAX_LEVEL are dropped silently, with no event, so Level
            // keeps its last accepted value.
            if (value < Constants.VEHICLE_MAX_LEVEL)
            {
                _level = value;

                if (OnStatsUpdated != null) OnStatsUpdated(this);
            }
        }
    }

    public int UILevel
    {
        get
        {
            return ((Level + 1));
        }
    }

    public int PacketCount
    {
        get { return _packetCount; }
        set
        {
            _packetCount = value;

            if (OnStatsUpdated != null) OnStatsUpdated(this);
        }
    }

    public int TopSpeedUpgrades { get; set; }

    public int TireUpgrades { get; set; }

    public int SuspensionUpgrades { get; set; }

    public int SpinUpgrades { get; set; }

    public delegate void StatsUpdatedEventHandler(Vehicle vehicle);

    public event StatsUpdatedEventHandler OnStatsUpdated;

    /// <summary>
    /// Example: a gravity scale of 1, a mass of 2 and a vertical velocity of -4 give 1×2×9 + 4×5 =
    /// 38. This needs Car.instance to exist.
    /// </summary>
    public virtual float BounceForce { get { return ((Car.instance.GetComponent<Rigidbody2D>().gravityScale * Car.instance.GetComponent<Rigidbody2D>().mass * 9) + (-Car.instance.transform.GetComponent<Rigidbody2D>().velocity.y * 5)); } }

    #endregion
}
