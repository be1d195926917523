/*
 * Holds a vehicle's tuning as min/max ranges plus fixed values, and fills a Car.CarSettings struct
 * from them for a given Vehicle. Each ranged value is interpolated by one of the vehicle's upgrade
 * counts divided by 7, so upgrade level 7 reaches the end of the range. Car.Start calls
 * GetSettings once and then reads only the struct, except for airResistanceMultiplier, which Car
 * reads from this object directly. The fields are protected and set nowhere in this class, so each
 * value stays zero unless a derived class assigns it.
 */
using UnityEngine;

public class BaseCarSettings {

	protected float maxTorque; 
	protected float minTorque;
	
	protected float currentTorque;
	
	protected float upgradeTorque;
	
	protected float maxSpeed;
	protected float minSpeed;
	
	protected float currentSpeed;
	protected float upgradeSpeed;
	
	protected float maxSpin;
	protected float minSpin;
	
	protected float currentSpin;
	protected float upgradeSpin;

	protected float maxSuspensionFrequency;
	protected float minSuspensionFrequency;
	
	protected float currentSuspensionFrequency;
	protected float upgradeSuspensionFrequency;
	
	protected float maxSuspensionDamp;
	protected float minSuspensionDamp;
	
	protected float currentSuspensionDamp;
	protected float upgradeSuspensionDamp;
	
	protected float maxGrip;
	protected float minGrip;
	
	protected float currentGrip;
	protected float upgradeGrip;

	protected float maxDownforce;
	protected float minDownforce;
	
	protected float currentDownforce;
	protected float upgradeDownforce;
	
	protected float maxStabilizer;
	protected float minStabilizer;

	protected float maxBodyGrip;
	protected float minBodyGrip;

	protected float bodyBounciness;

	protected Vector2 centerOfMass = Vector2.zero;

	protected float clockwiseRotationMax;
	protected float clockwiseRotationFactor;
	protected float counterclockwiseRotationFactor;

	public float airResistanceMultiplier;

	protected Enums.CarType carType;

	/// <summary>
	/// The settings struct is passed by ref so the caller's copy is filled in place. Upgrade counts
	/// are read during this call, so they must already be set on the vehicle. Torque and speed
	/// follow TopSpeedUpgrades; spin and stabilizer follow SpinUpgrades; suspension and body grip
	/// follow SuspensionUpgrades. airResistanceMultiplier is not copied into the struct.
	/// </summary>
	public void GetSettings(ref Car.CarSettings settings, Vehicle vehicle) {
		settings.maxTorque = maxTorque;
		settings.maxSpeed = maxSpeed;
		settings.maxSpin = maxSpin;
		settings.torque = GetTorque(vehicle);
		settings.speedMultiplier = GetSpeed(vehicle);
		settings.spinMultiplier = GetSpin(vehicle);
		settings.suspensionFrequency = GetSuspensionFrequency(vehicle); 
		settings.suspensionDamp = GetSuspensionDamp(vehicle);
		settings.tire = GetGrip(vehicle);
		settings.stabilizer = GetStabilizer(vehicle);
		settings.bodyGrip = GetBodyGrip(vehicle);
		settings.bodyBounciness = bodyBounciness;
		settings.centerOfMass = centerOfMass;
		settings.carType = carType;

		settings.clockwiseRotationMax = clockwiseRotationMax;
		settings.clockwiseRotationFactor = clockwiseRotationFactor;
		settings.counterClockwiseRotationFactor = counterclockwiseRotationFactor;
	}

	private float GetTorque(Vehicle vehicle) {
		// Mathf.Lerp clamps t to 0..1. Example: min 100, max 240, 4 upgrades gives t = 4/7 and 100
		// + 140 * 4/7 = 180; 1 upgrade gives 120; counts above 7 still give 240.
		currentTorque = Mathf.Lerp(minTorque, maxTorque, vehicle.TopSpeedUpgrades / 7f);
		return currentTorque;
	}
	private float GetSpeed(Vehicle vehicle) {
		currentSpeed = Mathf.Lerp(minSpeed, maxSpeed, vehicle.TopSpeedUpgrades / 7f);
		return currentSpeed;
	}
	private float GetSpin(Vehicle vehicle) {
		// A local is declared here, so unlike GetTorque and GetSpeed the currentSpin field is left
		// unchanged; the same holds for the getters below.
		float currentSpin = Mathf.Lerp(minSpin, maxSpin, vehicle.SpinUpgrades / 7f);
		return currentSpin;
	}
	private float GetSuspensionFrequency(Vehicle vehicle) {
		float currentSuspensionFrequency = Mathf.Lerp(minSuspensionFrequency, maxSuspensionFrequency, vehicle.SuspensionUpgrades / 7f);
		return currentSuspensionFrequency;
	}
	
	private float GetSuspensionDamp(Vehicle vehicle) {
		float currentSuspensionDamp = Mathf.Lerp(minSuspensionDamp, maxSuspensionDamp, vehicle.SuspensionUpgrades / 7f);
		return currentSuspensionDamp;
	}
	private float GetGrip(Vehicle vehicle) {
		float currentGrip = Mathf.Lerp(minGrip, maxGrip, vehicle.TireUpgrades / 7f);
		return currentGrip;
	}
	private float GetStabilizer(Vehicle vehicle) {
		float currentStabilizer = Mathf.Lerp(minStabilizer, maxStabilizer, vehicle.SpinUpgrades / 7f);
		return currentStabilizer;
	}

	private float GetBodyGrip(Vehicle vehicle) {
		// The arguments run from max to min, so body grip falls as suspension upgrades rise: 0
		// upgrades gives maxBodyGrip and 7 gives minBodyGrip.
		float currentBodyGrip = Mathf.Lerp(maxBodyGrip, minBodyGrip, vehicle.SuspensionUpgrades / 7f);
		return currentBodyGrip;
	}
}
