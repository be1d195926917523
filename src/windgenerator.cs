/*
 * Applies headwind and lift to the car while CarInfo reports it airborne, and scales a
 * camera-attached wind particle effect with the car's height above the ground. Start disables the
 * object when there is no headwind, so Update and FixedUpdate run only once the particle system
 * has been set up. Update measures the tilt and height and publishes them to CarInfo, and
 * FixedUpdate turns them into an impulse on each physics step. Both methods share rotation and
 * airingHeight, so the force uses the latest values Update has computed.
 */
using UnityEngine;

public class windgenerator : MonoBehaviour {
    public GameObject windParticlePrefab;
    [Range(-1f, 1f)]
    public float verticalWindForceMultiplier = 1f;
    [Range(-1f, 1f)]
    public float horizontalWindForceMultiplier = 1f; 
    private float airResistanceMultiplier = 1f; 
    private float airingHeight;
    private float massDivider = 1f;
    private bool headWind;
    /// <summary>
    /// Only bit 0 is set, so the height ray sees only the Default layer.
    /// </summary>
    private int layerMask = 1 << 0; // layer default, check only from layer 0
    private Camera mainCamera;

    private float WPSpeedInitValue;
    private float WPEmissionRateInitValue;
    private float WPSizeInitValue;
    private ParticleSystem windParticle;
    private Transform carTransform;
    private Rigidbody2D carRigidbody;
    private Vector2 upThrustForce;
    private Vector2 windforce;
    private RaycastHit2D hit;
    private Vector2 headwindForce;
    private float angle;
    private float rotation;

    private static windgenerator _instance;
    public static windgenerator instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<windgenerator>();
            }

            return _instance;
        }
    }

    // Use this for initialization
    void Start () {
        if (carTransform == null)
        {
            carTransform = GameObject.FindGameObjectWithTag("Player").transform;
        }
        carRigidbody = Car.instance.GetComponent<Rigidbody2D>();
        headWind = EccuGenerator.instance.HeadWind;
        if (headWind)
        {
            mainCamera = Camera.main;
            GameObject par = Instantiate(windParticlePrefab, mainCamera.transform.position, Quaternion.identity) as GameObject;
            par.transform.parent = mainCamera.transform;
            // The particle object is parented to the camera, so the prefab's own position and
            // rotation act as an offset from the camera.
            par.transform.localPosition = windParticlePrefab.transform.position;
            par.transform.localRotation = windParticlePrefab.transform.rotation;
            windParticle = par.GetComponent<ParticleSystem>();
            // The starting particle settings are kept so the effect can fall back to them on
            // landing.
            WPSpeedInitValue = windParticle.startSpeed;
            WPEmissionRateInitValue = windParticle.emissionRate;
            WPSizeInitValue = windParticle.startSize;

            BaseCarSettings carSettings = GameInfo.SelectedVehicle.CarSettings;
            airResistanceMultiplier = carSettings.airResistanceMultiplier;
        }
        else
        {
            print("EI TUULTA");
            // Deactivating the object stops Update and FixedUpdate, which need windParticle, and
            // windParticle is assigned only on the headwind path.
            gameObject.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (CarInfo.isAir)
        {
            // Tilt is tracked only while the car is not moving left faster than 20 units per
            // second.
            if (carRigidbody.velocity.x > -20f)
            {
                angle = carTransform.eulerAngles.z;

                // Angles between 0 and 90 or between 270 and 360 use the sine, so 30 degrees gives
                // 0.5 and 330 gives -0.5; every other angle, including exactly 0, uses -0.2.
                if ((angle > 0 && angle < 90 || angle > 270 && angle < 360))
                {
                    rotation = Mathf.Sin(angle * Mathf.Deg2Rad);
                }
                else
                {
                    rotation = -0.2f;
                }

                CarInfo.airingAngle = rotation;
            }

            // Particle speed and emission rate grow by one per unit of height and size by a tenth,
            // using the height measured on the previous frame because the raycast comes after.
            windParticle.startSpeed = WPSpeedInitValue + airingHeight;
            windParticle.emissionRate = WPEmissionRateInitValue + airingHeight;
            windParticle.startSize = WPSizeInitValue + airingHeight / 10f;
            // The ray points down and forward along (0.7, -1), so it measures a slanted distance
            // to the ground ahead of the car rather than its straight height.
            hit = Physics2D.Raycast(carTransform.position, -Vector2.up + new Vector2(0.7f, 0f), Mathf.Infinity, layerMask);
            if (hit.collider != null)
            {
                airingHeight = Vector2.Distance(hit.point, carTransform.position);
            }
            else
            {
                // On a miss, airingHeight keeps its previous value.
                Debug.Log("LIIAN KORKEALLA? EI PITÄISI TULLA TÄHÄN. JOS TULEE NIIN DEBUGGI LAULAMAAN esim. yo debugeilla");
            }                

            CarInfo.airHeight = airingHeight;
        }
        else // ei ole ilmassa
        {
            windParticle.startSpeed = WPSpeedInitValue;
            windParticle.emissionRate = WPEmissionRateInitValue;
            windParticle.startSize = WPSizeInitValue;
            // Zero height is published on the ground, but airingHeight itself is kept until the
            // next airborne raycast.
            CarInfo.airHeight = 0f;
        }
    }

    void FixedUpdate ()
    {
        if (CarInfo.isAir)
        {
            if (carRigidbody.velocity.x > -20f)
            {
                // The headwind pushes toward positive x with height times the size of the tilt;
                // e.g. height 10, rotation 0.5 and a multiplier of 1 give an impulse of 5 on each
                // step.
                headwindForce = Vector2.right * airingHeight * Mathf.Abs(rotation) * airResistanceMultiplier;
                // Lift grows with forward speed divided by air resistance, so a negative rotation
                // pushes the car down; glideBoost then scales the lift.
                upThrustForce = Vector2.up * rotation * (carRigidbody.velocity.x / airResistanceMultiplier);
                upThrustForce *= BoosterHandler.glideBoost;
                windforce = headwindForce * horizontalWindForceMultiplier + upThrustForce * verticalWindForceMultiplier;
                // Impulse mode applies the whole force on each fixed step without scaling it by
                // the step length, so the effect depends on the physics rate.
                carRigidbody.AddForce(windforce, ForceMode2D.Impulse);
 
            }
        }
    }
}
