/*
 * Testing helper. Awake turns on the GUI and frame-rate displays, sets debug flags on the car and
 * the level, and can switch the motor off. Update adds distance or packets on key release and,
 * depending on the toggles, spawns prefabs or moves a pooled oil ball to the mouse position.
 */
using UnityEngine;

public class arsedropper : MonoBehaviour
{
    public bool CAR_DEBUG = true;
    public bool LEVEL_DEBUG = true;

    private Ray ray;
    private RaycastHit hit;

    public bool DropSomeArses;
    public GameObject arseprefab;

    public bool DropOil;
    public GameObject oilballprefab;
    private DynamicPool OilPool;

    [Space(4)]
    public bool DropToolBox;
    public GameObject toolboxprefab;

    [Space(4)]
    public GameObject GUI;
    public GameObject FPS;
    public GameObject FPS2;
    public GameObject DELAY;

    public bool MotorOFF;

    void Awake()
    {
        // Needs a scene object named OilLeakPool with a DynamicPool; otherwise Awake throws.
        OilPool = GameObject.Find("OilLeakPool").GetComponent<DynamicPool>();

        if (GUI == null)
        {
            GUI = GameObject.Find("GUI");
        }
        // The GUI is turned on whether it was found or assigned.
        GUI.SetActive(true);
        // Displays are looked up and turned on only when not assigned in the Inspector; assigned
        // ones are left as they are.
        if (FPS == null)
        {
            FPS = GameObject.Find("GUI/FPS");
            if (FPS)
            {
                FPS.SetActive(true);
            }
        }
        if (FPS2 == null)
        {
            FPS2 = GameObject.Find("GUI/FPS2");
            if (FPS2)
            {
                FPS2.SetActive(true);
            }
        }
        // The car flag is set only when an object tagged Player exists.
        if (CAR_DEBUG && GameObject.FindGameObjectWithTag("Player"))
        {
            Car.instance.CAR_DEBUG = true;
        }
        if (LEVEL_DEBUG)
        {
            GameInit.instance.LEVEL_DEBUG = true;
        }
        if (MotorOFF)
        {
            CarInfo.MotorAlive = false;
        }
    }

    void Update()
    {
        // GIVE SOME MATKA TO PLAYER
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            // Keys 1, 2 and 5 add 100, 200 and 500 to the travelled distance when released.
            CarInfo.metersTravelled += 100;
            Debug.Log("MATKAAN LISÄTTY 100 = " + CarInfo.metersTravelled);
        }
        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            CarInfo.metersTravelled += 200;
            Debug.Log("MATKAAN LISÄTTY 200 = " + CarInfo.metersTravelled);
        }
        if (Input.GetKeyUp(KeyCode.Alpha5))
        {
            CarInfo.metersTravelled += 500;
            Debug.Log("MATKAAN LISÄTTY 500 = " + CarInfo.metersTravelled);
        }
        // GIVE SOME PAKETTI TO PLAYER
        if (Input.GetKeyUp(KeyCode.G))
        {
            // G adds five packets to the player's progression.
            PlayerProgression.PacketCount += 5;
            Debug.Log("HUIJASIT PAKETTEJA " + PlayerProgression.PacketCount);
        }

        // INTRODUCE SOME ARSES TO WORLD ;-D
        if (DropSomeArses && Input.GetMouseButtonDown(0))
        {

            // The cursor is converted to world space and z is set to 0, so the object lands on the
            // 2D play plane.
            GameObject spawnedThing = Instantiate(arseprefab, new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0), Quaternion.identity) as GameObject;
        }
        else if (DropSomeArses && Input.GetMouseButtonDown(1))
        {

            GameObject spawnedThing = Instantiate(arseprefab, new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0), Quaternion.identity) as GameObject;

            // A right click spawns the same prefab at three times its scale.
            spawnedThing.transform.localScale = spawnedThing.transform.localScale * 3;
        }


        // INTRODUCE OIL TO PLAYER ;-D
        else if (DropOil && Input.GetMouseButtonDown(0))
        {

            // The oil ball is taken from the pool and only moved; nothing is instantiated.
            GameObject spawnedThing = OilPool.nextThing;
            spawnedThing.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
        }

        // INTRODUCE SOME STUFF TO PLAYER ;-D
        else if (DropToolBox && Input.GetMouseButtonDown(0))
        {

            GameObject spawnedThing = Instantiate(toolboxprefab, new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0), Quaternion.identity) as GameObject;
        }
    }
}
