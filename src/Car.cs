/*
 * Drives a 2D physics car made of a body Rigidbody2D and two or three WheelJoint2D wheels. Start
 * copies the selected vehicle's upgraded BaseCarSettings into a CarSettings struct and applies
 * them to suspension, tire friction, center of mass and engine sound. FixedUpdate then turns the
 * public Direction input into forces, torques and joint motor speeds, with separate air and ground
 * handling. It reads and writes shared static state in CarInfo, BoosterHandler, GameManager and
 * GameInfo. Delayed work goes through Invoke: enabling forward drive, ending a boost, making the
 * body kinematic and a once-per-second check for falling below y = 0.
 */
using UnityEngine;

public class Car : MonoBehaviour {

	private static Car _instance;

	/// <summary>
	/// Lazily finds a Car in the scene and caches it; the search runs again whenever the cached
	/// reference compares equal to null.
	/// </summary>
	public static Car instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType<Car>();
			}
			return _instance;
		}
	}

	public GameObject propellerPrefab;	
	private Animator propellerAnim;	

	public FMODAsset EngineSoundAsset;

	public bool CAR_DEBUG;
	public Enums.Vehicle CarNumber;

	/// <summary>
	/// The Inspector limits these to 1..7, matching the divisor of 7 in BaseCarSettings; they are
	/// only pushed to the vehicle when the UI state is Game.
	/// </summary>
	[Range (1, 7)]
	public int SpeedUpgrades = 7, SpinUpgrades = 7, SuspensionUpgrades = 7, TireUpgrades = 7;
	public Transform centerOfMass;
	public float Direction;
	private float _landingBoost;
	public delegate void LandingBoostEventHandler();
	public static event LandingBoostEventHandler OnLandingBoost;
	/// <summary>
	/// A positive value while the motor is alive both starts a boost and sets its length in
	/// seconds: FartDisabler is rescheduled after that many seconds, even when neither branch plays
	/// the particle. Setting zero only stores the value.
	/// </summary>
	public float LandingBoost
	{
		get { return _landingBoost; }
		set
		{
			_landingBoost = value;

			if (value > 0 && CarInfo.MotorAlive) {
				CancelInvoke ("FartDisabler");
				if (CarInfo.boostForce > 5 && CarInfo.accelBonus > .2) {
					// Particle size grows linearly with boost force; for example boostForce 20
					// gives 0.1333 * 20 + 2.8333 = 5.5.
					float magnitude = (0.133333331f * CarInfo.boostForce) + 2.8333333f;
					fartParticle.startSize = magnitude;
					fartParticle.Play ();
					AnimationManager.instance.PlayFeedback (Enums.Feedback.Boost);
					OnLandingBoost ();
				}
				// Or, if booster is on
				else if (BoosterHandler.boosterShortTerm) {
					fartParticle.Play ();
					AnimationManager.instance.PlayFeedback (Enums.Feedback.Boost);
					OnLandingBoost ();
				}

				// Schedule particle & boost disabling
				Invoke ("FartDisabler", value);
			}
		}
	}

	private float frontAccelerator;
	private float speedMultiplier;
	private float spinMultiplier;
	private float suspensionMultiplier;
	private float tireMultiplier;
	private bool noInput;
	private bool isBraking;
	private float verticalWindForceMultiplier = 0.05f;
	/// <summary>
	/// Forward drive is ignored while this is true; LateGasOn clears it 0.5 s after Start.
	/// </summary>
	private bool SlowAccelerating = true;

	private Rigidbody2D myRigidBody2D;
	private Rigidbody2D tireRigidBody2D;
	private WheelJoint2D[] wheelJoints;
	private JointSuspension2D frontSuspension;
	private JointSuspension2D rearSuspension;
	private JointMotor2D motorBack;
	private JointMotor2D motorFront;
	private JointMotor2D motorMiddle;
	private PhysicsMaterial2D gripTire;
	private PhysicsMaterial2D tire;

	private PhysicsMaterial2D sharedBodyMaterial;

	private ParticleSystem gravelParticle;
	private ParticleSystem brakeGravelParticle;
	private ParticleSystem boomParticle;
	private ParticleSystem fartParticle;
	private float lastDirection;
	private CarSettings carSettings;
	private BaseCarSettings car;
	private float force;

	void Start () {	
		// At least two WheelJoint2D components are required: index 0 is the front wheel, 1 the
		// rear, and an optional 2 the middle. JointMotor2D is a struct, so these are copies that
		// only take effect when assigned back to the joints at the end of FixedUpdate.
		wheelJoints = gameObject.GetComponents<WheelJoint2D>();
		motorFront = wheelJoints[0].motor;
		motorBack = wheelJoints[1].motor;

		if (wheelJoints.Length > 2) {
			motorMiddle = wheelJoints[2].motor;
		}

		myRigidBody2D = GetComponent<Rigidbody2D>();
		tireRigidBody2D = transform.parent.FindChild("Rear Tire").GetComponent<Rigidbody2D>();
		gravelParticle = transform.FindChild("Particles/Gravel").GetComponent<ParticleSystem>();
		brakeGravelParticle = transform.FindChild("Particles/Brake Gravel").GetComponent<ParticleSystem>();
		fartParticle = transform.FindChild("Particles/Boost").GetComponent<ParticleSystem>();

		// sharedMaterial is the asset shared by every collider using it, so the friction set below
		// affects all of them.
		tire = GameObject.FindGameObjectWithTag("front_tire").GetComponent<Collider2D>().sharedMaterial;
		
		if (this.CAR_DEBUG) {
			Debug.Log ("AUTON ASETUKSET SIIRRETTY TÄHÄN VÄLIAIKAISESTI AUTON DEVAUSTA VARTEN");
			GameInfo.SelectedVehicle = BellariaUtils.CreateVehicle (CarNumber);
		}

		// In the Game state the Inspector upgrade levels overwrite the selected vehicle's; in any
		// other state all four are forced to 1.
		if (GameManager.currentUIState == Enums.UIState.Game) {
			GameInfo.SelectedVehicle.TopSpeedUpgrades = SpeedUpgrades;
			GameInfo.SelectedVehicle.SpinUpgrades = SpinUpgrades;
			GameInfo.SelectedVehicle.SuspensionUpgrades = SuspensionUpgrades;
			GameInfo.SelectedVehicle.TireUpgrades = TireUpgrades;
		} else {
			GameInfo.SelectedVehicle.TopSpeedUpgrades = 1;
			GameInfo.SelectedVehicle.SpinUpgrades = 1;
			GameInfo.SelectedVehicle.SuspensionUpgrades = 1;
			GameInfo.SelectedVehicle.TireUpgrades = 1;
		}

		carSettings = new CarSettings ();
		// The shown Vehicle classes return a new settings object on every read, so this instance
		// is the only one Car keeps.
		car = GameInfo.SelectedVehicle.CarSettings;

		car.GetSettings (ref carSettings, GameInfo.SelectedVehicle);
		CarInfo.MaxRPM = carSettings.maxTorque;
		CarInfo.MaxSpeed = carSettings.maxSpeed;

		// JointSuspension2D is also a struct: it is edited as a copy and assigned back to both
		// joints below.
		frontSuspension = wheelJoints[0].suspension;
		rearSuspension = wheelJoints[1].suspension;
		frontSuspension.frequency = carSettings.suspensionFrequency;
		rearSuspension.frequency = carSettings.suspensionFrequency;
		
		frontSuspension.angle = 90f;
		rearSuspension.angle = 90f;
		frontSuspension.dampingRatio = carSettings.suspensionDamp;
		rearSuspension.dampingRatio = carSettings.suspensionDamp;
		
		wheelJoints[0].suspension = frontSuspension;
		wheelJoints[1].suspension = rearSuspension;

		// In the WinterOne episode the tire value is divided by 100, so 0.8 becomes 0.008
		// friction.
		if (GameInfo.SelectedEpisode is WinterOne) {
			tire.friction = carSettings.tire / 100f;
		} else {
			tire.friction = carSettings.tire;
		}
		
		// Each tire collider is disabled and re-enabled right after its shared material was
		// changed.
		GameObject.FindGameObjectWithTag ("rear_tire").GetComponent<Collider2D> ().enabled = false;
		GameObject.FindGameObjectWithTag ("rear_tire").GetComponent<Collider2D> ().enabled = true;
		
		GameObject.FindGameObjectWithTag ("front_tire").GetComponent<Collider2D> ().enabled = false;
		GameObject.FindGameObjectWithTag ("front_tire").GetComponent<Collider2D> ().enabled = true;
		
		// The propeller is spawned at the Propeller child's position and parented to the car; its
		// Animator is what TogglePropellerAnimation drives.
		GameObject pro = Instantiate (propellerPrefab, transform.FindChild ("Propeller").position, Quaternion.identity) as GameObject;
		pro.transform.SetParent (this.transform);
		propellerAnim = pro.GetComponent<Animator> ();

		centerOfMass.transform.localPosition = carSettings.centerOfMass;

		// Sound
		BobSoundManager.instance.SelectEngineSound(EngineSoundAsset, CarInfo.MaxSpeed / 10);

		if (windgenerator.instance) {
			this.verticalWindForceMultiplier = windgenerator.instance.verticalWindForceMultiplier;
		}

		transform.FindChild("Body").GetComponent<Collider2D>().sharedMaterial.bounciness = carSettings.bodyBounciness;

		GetComponent<Rigidbody2D>().centerOfMass = centerOfMass.transform.localPosition;

		// Starts after 1 s and repeats every second.
		InvokeRepeating ("KillIfOutOfUniversum", 1, 1);

		// This is a dirty dirty hack because of the now-fixed AC standing still problem. 
		CancelInvoke("LateGasOn");
		// The CancelInvoke before this keeps at most one LateGasOn pending.
		Invoke ("LateGasOn", 0.5f);
	}

	void LateGasOn() {
		SlowAccelerating = false;
	}
	
	void Update () {
	}

	public void TogglePropellerAnimation (bool show) {
		propellerAnim.SetBool ("Play", show);
	}

	void FixedUpdate() {
		myRigidBody2D.centerOfMass = centerOfMass.transform.localPosition;

		CarInfo.Speed = myRigidBody2D.velocity.magnitude;

		if (BoosterHandler.flyingShortTerm) {
			// Upward push scales with speed over airResistanceMultiplier. Example: Speed 10,
			// multiplier 2, wind factor 0.05 gives up = 10 / 2 * 0.05 * 0.7 = 0.175 and right =
			// 0.05, applied as an impulse every physics step.
			Vector2 verticalForce = (Vector2.up * CarInfo.Speed / car.airResistanceMultiplier * verticalWindForceMultiplier * 0.7f) + (Vector2.right * verticalWindForceMultiplier);
			myRigidBody2D.AddRelativeForce(verticalForce, ForceMode2D.Impulse); // Applied to middle of the airplane cockpit 
		}
		
		if (!GameManager.IsPaused && !GameManager.IsDead && CarInfo.MotorAlive) {
			// Ilmakäyttäytyminen ja rotaatio
			if (CarInfo.isRearAir || CarInfo.isFrontAir) {
				if (CarInfo.isAir && myRigidBody2D.angularVelocity > 300 && Direction == 1) {
					// Checking if player has flipped enough and recovers correct orientation.
					Direction = 0.5f;
				}
				else if (CarInfo.isAir && myRigidBody2D.angularVelocity < -300 && Direction == -1) {
					Direction = -0.5f;
				}
				else if (CarInfo.isAir && ((myRigidBody2D.angularVelocity > 10 && Direction == -1) || (myRigidBody2D.angularVelocity < -10 && Direction == 1))) { // For netos and stabilization
					// Damps spin against the input. Lerp(0, 1, t) only clamps the ratio. Example:
					// spin ratio 0.5 cubed is 0.125, so angularVelocity 50 gives -500 * 0.125 =
					// -62.5.
					myRigidBody2D.AddTorque((-myRigidBody2D.angularVelocity * 10) * Mathf.Pow(Mathf.Lerp(0f,1f,carSettings.spinMultiplier / carSettings.maxSpin), 3));
				} else if (CarInfo.isWheeling && !CarInfo.isAir) {
					// While wheeling on the ground, Direction decays by 0.8 each step, and above
					// speed 10 a torque equal to minus the speed is added.
					Direction *= 0.8f;
					if (Mathf.Abs (myRigidBody2D.velocity.magnitude) > 10) {
						myRigidBody2D.AddTorque (-myRigidBody2D.velocity.magnitude, ForceMode2D.Force);
					}
				}
				else if (CarInfo.isAir && Direction > 0 && Direction < 1) {
					Direction = 1;
				}

				// With the body airborne, a negative Direction moves further down by
				// fixedDeltaTime * clockwiseRotationFactor per step until it is no longer above
				// clockwiseRotationMax.
				if (CarInfo.isBodyAir && Direction < 0 && Direction > carSettings.clockwiseRotationMax) {
					Direction = Direction - (Time.fixedDeltaTime * carSettings.clockwiseRotationFactor); // Reduce rotation for a while slower
				}

				myRigidBody2D.AddTorque (carSettings.spinMultiplier * 1.5f * Direction, ForceMode2D.Force);

				// Center of mass is zeroed in the air and restored to the configured value on the
				// ground.
				centerOfMass.localPosition = Vector2.zero;
				myRigidBody2D.centerOfMass = centerOfMass.localPosition;
			}
			else {
				// On the ground, fractional Direction values from the air logic snap back to +1 or
				// -1; zero is left alone.
				if (Direction != -1 && Direction != 1) {
					if (Direction > 0) {
						Direction = 1;
					}
					else if (Direction < 0) {
						Direction = -1;
					}
				}

				centerOfMass.localPosition = carSettings.centerOfMass;
				myRigidBody2D.centerOfMass = centerOfMass.localPosition;

				// Drive force starts at speedMultiplier + tire * 100 and falls to 0 as speed
				// reaches speedMultiplier; t is clamped, so above that speed it is 0. Example:
				// speedMultiplier 20, tire 0.5, speed 10 gives 70 -> 35, then 35 / 5 = 7 times
				// speedBoost.
				force = Mathf.Lerp((carSettings.speedMultiplier + carSettings.tire / 0.01f), 0f, Mathf.Abs(myRigidBody2D.velocity.magnitude / carSettings.speedMultiplier)); // This part gives speed to the car
				force = (force / 5) * BoosterHandler.speedBoost;
				// Force points 5 degrees below the car's facing direction.
				Vector3 dir = Quaternion.AngleAxis(transform.eulerAngles.z - 5, Vector3.forward) * Vector3.right;

				myRigidBody2D.AddForce((dir * Direction * force));
				
				myRigidBody2D.AddTorque(carSettings.stabilizer * Mathf.PI * myRigidBody2D.velocity.x * 0.001f, ForceMode2D.Force); // Stabilizer
			}
			// While LandingBoost is positive, an impulse is added every physics step; with the
			// booster it scales with total mass, otherwise with boostForce.
			if (LandingBoost > 0) {
				if (BoosterHandler.boosterShortTerm) {
					Vector3 dir = Quaternion.AngleAxis(transform.eulerAngles.z, Vector3.forward) * Vector3.right;
					myRigidBody2D.AddForce((dir * CarInfo.totalMass * BoosterHandler.landingBoost / 5), ForceMode2D.Impulse);
				} else {
					Vector3 dir = Quaternion.AngleAxis(transform.eulerAngles.z, Vector3.forward) * Vector3.right;
					myRigidBody2D.AddForce((dir * CarInfo.boostForce * BoosterHandler.landingBoost), ForceMode2D.Impulse);
				}
			}
			
			// Positive Direction while SlowAccelerating is still true falls through to the
			// no-input branch.
			if (Direction > 0 && !SlowAccelerating) { /// ACCELERATING FORWARD
				noInput = false;
				isBraking = false;
				CarInfo.isRubberBurning = false;

				// Forward input while moving backward faster than 20 stops the motors; it counts
				// as braking only if the rear wheel is grounded.
				if (myRigidBody2D.velocity.x <= -20) {
					// Skidding
					motorBack.motorSpeed = 0f;
					motorFront.motorSpeed = 0f;
					motorMiddle.motorSpeed = 0f;
					
					if (!CarInfo.isRearAir) {
						isBraking = true;
					}
					else {
						isBraking = false;
					}
				}
				else { // Normal forward accelerating
					// The ramp restarts from 0 after a direction change and grows by deltaTime to
					// 1 over about one second, or jumps to 1 in the air. The landing bonus is
					// added after that cap, so it can push the value above 1.
					if (lastDirection == -1) {
						frontAccelerator = 0f;
					}

					frontAccelerator += Time.deltaTime;
					
					if (frontAccelerator > 1f || CarInfo.isAir) {
						frontAccelerator = 1f;
					}
					if (LandingBoost > 0 && !BoosterHandler.boosterShortTerm) {
						frontAccelerator += CarInfo.accelBonus;
					}
					switch (carSettings.carType) { // This selects correct driving method based on vehicle settings.
						case Enums.CarType.RearWheelDrive:
							if (CarInfo.RearTireAlive) {
								motorBack.motorSpeed = carSettings.torque * frontAccelerator;
							}
							wheelJoints[0].useMotor = false;
							break;
						case Enums.CarType.FourWheelDrive:
							if (CarInfo.RearTireAlive) {
								motorBack.motorSpeed = carSettings.torque * frontAccelerator;
							}

							if (CarInfo.FrontTireAlive) {
								motorFront.motorSpeed = carSettings.torque * frontAccelerator;
							}
							break;
						// This case drives all three motors without checking the tire-alive flags.
						case Enums.CarType.SixWheelDrive:
							Debug.Log ("TÄÄ EI OO VALMIS");
							motorBack.motorSpeed = carSettings.torque * frontAccelerator;
							motorFront.motorSpeed = carSettings.torque * frontAccelerator;
							motorMiddle.motorSpeed = carSettings.torque * frontAccelerator;
							break;
					}
					
					// Gravel and screeching only happen with the rear wheel grounded and forward
					// velocity below 30.
					if (!CarInfo.isRearAir) {
						if (myRigidBody2D.velocity.x < 30) {
							gravelParticle.Play ();
							CarInfo.isScreeching = true;
						}
						else {
							CarInfo.isScreeching = false;
						}
					}
					else {
						CarInfo.isScreeching = false;
					}

					lastDirection = Direction;
				}
			}
			else if (Direction < 0) { // Braking or reversing
				noInput = false;
				isBraking = false;
				
				// Reverse input while moving forward at 20 or more stops the motors; rubber burns
				// only when the front wheel is grounded.
				if (myRigidBody2D.velocity.x >= 20) {
					CarInfo.isScreeching = false;
					motorBack.motorSpeed = 0f;
					motorFront.motorSpeed = 0f;
					motorMiddle.motorSpeed = 0f;

					if (!CarInfo.isFrontAir) {
					    CarInfo.isRubberBurning = true;
						brakeGravelParticle.Play ();
						isBraking = true;
					}
					else {
						isBraking = false;
						CarInfo.isRubberBurning = false;
					}
				}
				else {
					CarInfo.isRubberBurning = false;
					if (lastDirection == 1) {
						frontAccelerator = 0f;
					}

					frontAccelerator += Time.deltaTime;
					
					if (frontAccelerator > 1f || CarInfo.isAir) {
						frontAccelerator = 1f;
					}
					
					switch (carSettings.carType) { // This selects correct driving method based on vehicle settings.
						case Enums.CarType.RearWheelDrive:
							if (CarInfo.RearTireAlive) {
								motorBack.motorSpeed = carSettings.torque * -frontAccelerator;
							}
							wheelJoints[0].useMotor = false;
							break;
						case Enums.CarType.FourWheelDrive:
							if (CarInfo.RearTireAlive) {
								motorBack.motorSpeed = carSettings.torque * -frontAccelerator;
							}
							if (CarInfo.FrontTireAlive) {
								motorFront.motorSpeed = carSettings.torque * -frontAccelerator;
							}
							break;
					}
					lastDirection = Direction;
				}
			}
			else { /// NOT MOVING
				CarInfo.isScreeching = false;
				noInput = true;
				isBraking = false;

				// The acceleration ramp is only reset when nearly stopped (|vx| <= 6), so a brief
				// release at speed keeps it.
				if (Mathf.Abs (myRigidBody2D.velocity.x) <= 6) {
					frontAccelerator = 0f;
				}
			}

			CarInfo.isBraking = isBraking;
			
			// The motor copies are written back here. For rear-wheel drive the front joint motor
			// is enabled only while braking.
			if (noInput != true) {
				switch (carSettings.carType) { // Based on car type
					case Enums.CarType.RearWheelDrive:
						if (!isBraking) { // Check if braking
							wheelJoints[0].useMotor = false;
						}
						else {
							wheelJoints[0].useMotor = true;
						}
						wheelJoints[1].motor = motorBack;
						break;
					case Enums.CarType.FourWheelDrive:
						wheelJoints[0].motor = motorFront;
						wheelJoints[1].motor = motorBack;
						break;
					case Enums.CarType.SixWheelDrive:
						wheelJoints[0].motor = motorFront;
						wheelJoints[1].motor = motorBack;
						wheelJoints[2].motor = motorMiddle;
						break;
				}
			}
			else { // No input
				// With no input, every joint motor is disabled and the wheels roll freely.
				for (int i = 0; i < wheelJoints.Length; i++) {
					wheelJoints[i].useMotor = false;
				}

				CarInfo.isScreeching = false;
			}
		}
	}

	/// <summary>
	/// Drag 5 is left in place; nothing in this class sets it back.
	/// </summary>
	public void DisableMotors(bool slowPlayer = false) {
		// Disable all tires if car has stopped. Used by Player.cs
		foreach (WheelJoint2D joint in wheelJoints) {
			joint.useMotor = false;
		}

		// Slow him down
		if (slowPlayer) {
			myRigidBody2D.drag = 5;
		}
	}

	/// <summary>
	/// A dead car that leaves view becomes kinematic one second later.
	/// </summary>
	void OnBecameInvisible() {
		// Try to decrease rigidbody weight if dead to prevent levels getting stuck with dead cars
		if (GameManager.IsDead) {
			Invoke("SetKinematic", 1);
		}
	}

	/// <summary>
	/// Assigning 0 through the setter only stores the value, so the boost is not restarted.
	/// </summary>
	void FartDisabler() {
		BoosterHandler.boosterShortTerm = false;
		LandingBoost = 0;
		fartParticle.Stop ();
	}

	void SetKinematic() {
		// Set car as kinematic after dying the Hack Of Hacks.
		GetComponent<Rigidbody2D>().isKinematic = true;
	}

	/// <summary>
	/// Covers colliders on this object and its children, on its parents, and under its parent's
	/// children.
	/// </summary>
	void DisableColliders() {
		// Might be useful in some situations
		foreach(Collider2D col in GetComponentsInChildren<Collider2D>()) {
		    col.enabled = false;
		}
		foreach(Collider2D col in GetComponentsInParent<Collider2D>()) {
			col.enabled = false;
		}
		foreach(Collider2D col in transform.parent.GetComponentsInChildren<Collider2D>()) {
			col.enabled = false;
		}
	}

	void EnableColliders() {
		// Just in case
		foreach (Collider2D col in GetComponentsInChildren<Collider2D>()) {
			col.enabled = true;
		}
		foreach (Collider2D col in GetComponentsInParent<Collider2D>()) {
			col.enabled = true;
		}
		foreach (Collider2D col in transform.parent.GetComponentsInChildren<Collider2D>()) {
			col.enabled = true;
		}
	}

	/// <summary>
	/// Because this repeats every second, the calls run again each second while the car stays below
	/// y = 0.
	/// </summary>
	void KillIfOutOfUniversum() {
		if (transform.position.y < 0) {
			Invoke ("SetKinematic", 1f);
			GetComponent<StatsCounter>().enabled = false;
			CarHealth.instance.UpdateHealth (1337);
		}
	}
	/// <summary>
	/// Filled by BaseCarSettings.GetSettings; airResistanceMultiplier is not written there.
	/// </summary>
	public struct CarSettings {
		public float maxTorque;
		public float maxSpeed;
		public float maxSpin;
		public float torque;
		public float speedMultiplier;
		public float spinMultiplier;
		public float suspensionFrequency;
		public float suspensionDamp;
		public float tire;
		public float stabilizer;
		public float bodyGrip;
		public float bodyBounciness;
		public Vector2 centerOfMass;
		public float clockwiseRotationMax;
		public float clockwiseRotationFactor;
		public float counterClockwiseRotationFactor;
		public float airResistanceMultiplier;
		public Enums.CarType carType;
	}
}
