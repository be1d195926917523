/*
 * Four car presets, each a BaseCarSettings subclass whose constructor only assigns fixed tuning
 * values and sets the car type to four-wheel drive. Most values come as max/min pairs for torque,
 * speed, spin, suspension frequency and damping, wheel grip, stabilizer and body grip. Body
 * bounciness, clockwise rotation, air resistance and centre of mass are single values.
 */
using UnityEngine;

/// <summary>
/// Car settings for the monster truck
/// </summary>
public class MonsterTruckOneSettings : BaseCarSettings
{
    public MonsterTruckOneSettings()
    {
        // Torque and stabilizer values are negative, so the max member has the larger magnitude:
        // here -13000 against -5000.
        maxTorque = -13000f;
        minTorque = -5000f;
        maxSpeed = 1200f;
        minSpeed = 100f;
        maxSpin = 145f;
        minSpin = 80f;
        maxSuspensionFrequency = 4.3f;
        minSuspensionFrequency = 2.5f;
        maxSuspensionDamp = 0.4f;
        minSuspensionDamp = 0.3f;
        maxGrip = 0.5f;
        minGrip = 0.2f;
        maxStabilizer = -100f;
        minStabilizer = -48f;
        maxBodyGrip = 0.6f;
        minBodyGrip = 0.25f;
        bodyBounciness = 0.3f;
        clockwiseRotationMax = -1.9f;
        clockwiseRotationFactor = 2.2f;
        airResistanceMultiplier = 1.3f;
		// This is the largest x centre-of-mass offset of the four presets.
		centerOfMass = new Vector2 (2f, -1f);
        carType = Enums.CarType.FourWheelDrive;
    }
}

/// <summary>
/// Interceptor settings for when it's unlocked
/// </summary>
public class InterceptorOneSettings : BaseCarSettings
{
    /// <summary>
    /// Shares torque, spin, minimum speed, body grip and the 2.5–4.5 suspension frequency range
    /// with the rally preset. It differs in top speed, damping, grip, stabilizer, bounciness,
    /// rotation, air resistance and centre of mass.
    /// </summary>
    public InterceptorOneSettings()
    {
        maxTorque = -15000f;
        minTorque = -4000f;
        maxSpeed = 1400f;
        minSpeed = 62f;
        maxSpin = 145f;
        minSpin = 65f;
        maxSuspensionFrequency = 4.5f;
        minSuspensionFrequency = 2.5f;
        maxSuspensionDamp = 0.7f;
        minSuspensionDamp = 0.38f;
        maxGrip = 0.4f;
        minGrip = 0.1f;
        maxStabilizer = -40f;
        minStabilizer = -30f;
        maxBodyGrip = 0.5f;
        minBodyGrip = 0.25f;
        bodyBounciness = 0.15f;
        clockwiseRotationMax = -1.6f;
        clockwiseRotationFactor = 1f;
        airResistanceMultiplier = 1.2f;
		centerOfMass = new Vector2 (1.3f, -0.9f);  
        carType = Enums.CarType.FourWheelDrive;
    }
}

/// <summary>
/// Rallycar settings for when it's unlocked
/// </summary>
public class RallycarOneSettings : BaseCarSettings
{
    public RallycarOneSettings()
    {
        maxTorque = -15000f;
        minTorque = -4000f;
        maxSpeed = 1600f;
        minSpeed = 62f;
        maxSpin = 145f;
        minSpin = 65f;
        maxSuspensionFrequency = 4.5f;
        minSuspensionFrequency = 2.5f;
        maxSuspensionDamp = 0.8f;
        minSuspensionDamp = 0.38f;
        maxGrip = 0.45f;
        minGrip = 0.1f;
        maxStabilizer = -64f;
        minStabilizer = -48f;
        maxBodyGrip = 0.5f;
        minBodyGrip = 0.25f;
        bodyBounciness = 0.2f;
        clockwiseRotationMax = -2.1f;
        clockwiseRotationFactor = 1.4f;
        airResistanceMultiplier = 1.1f;
		// Only preset with a negative x centre-of-mass offset.
		centerOfMass = new Vector2 (-0.5f,-1f); 
        carType = Enums.CarType.FourWheelDrive;
    }
}

/// <summary>
/// Sportscar settings for when it's unlocked.
/// </summary>
public class SportscarOneSettings : BaseCarSettings
{
    /// <summary>
    /// Highest torque and top speed of the four presets. It has the narrowest suspension frequency
    /// range (3.1–4.6) and the lowest air resistance multiplier, 1.
    /// </summary>
    public SportscarOneSettings()
    {
        maxTorque = -16000f;
        minTorque = -6000f;
        maxSpeed = 1900f;
        minSpeed = 200f;
        maxSpin = 145f;
        minSpin = 65f;
        maxSuspensionFrequency = 4.6f;
        minSuspensionFrequency = 3.1f;
        maxSuspensionDamp = 0.9f;
        minSuspensionDamp = 0.55f;
        maxGrip = 0.4f;
        minGrip = 0.1f;
        maxStabilizer = -64f;
        minStabilizer = -48f;
        maxBodyGrip = 0.5f;
        minBodyGrip = 0.25f;
        bodyBounciness = 0.15f;
        clockwiseRotationMax = -1.3f;
        clockwiseRotationFactor = 1f;
        airResistanceMultiplier = 1f;
		centerOfMass = new Vector2 (1f, -1.9f);     
        carType = Enums.CarType.FourWheelDrive;
    }
}
