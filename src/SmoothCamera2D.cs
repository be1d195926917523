/*
 * Follows the car with a lagged, exponentially smoothed camera and widens the orthographic view as
 * the car speeds up. SetTarget must be called before the camera moves: it creates the CameraSpot
 * marker and seeds the previous camera and target positions that LateUpdate feeds into
 * SuperSmoothLerp each frame. oldCameraPosition holds the camera position after the current
 * frame's move, and ParallaxObject reads it.
 */
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour
{
    private static SmoothCamera2D _instance;
    public Vector3 oldCameraPosition;
    public Vector3 oldTargetPosition;
    public Vector3 oldTargetFixedPosition;
    public GameObject CameraSpot;
    public float DampTimeX = 0.1f;
    public float DampTimeY = 0.25f;
    public bool gameZoomMaxed;

    private Transform target;
    private GameObject cameraSpot;
    private Vector3 point;
    private Vector3 delta;
    private Transform myTransform;
    private float menuCameraPingPong;
    private Camera kamera;

    private Rigidbody2D targetRB;

    /// <summary>
    /// Found on first access and reused after that.
    /// </summary>
    public static SmoothCamera2D instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SmoothCamera2D>();
            }

            return _instance;
        }
    }

    void Start()
    {
        myTransform = transform;
        kamera = GetComponent<Camera>();
    }

    void LateUpdate()
    {
        if (GameManager.currentUIState == Enums.UIState.Menu && CarInfo.Speed > 10f)
        {
            // In the menu with the car above speed 10, the horizontal framing oscillates between
            // 0.25 and 0.85 of the viewport width.
            menuCameraPingPong = 0.25f + Mathf.PingPong(Time.time * 0.2f, 0.6f);
        }

        // Skipped when deltaTime is 0, because SuperSmoothLerp divides by speed times time.
        if (Time.deltaTime != 0 && target != null && targetRB != null)
            {
                // The car is held at a viewport x that falls as forward speed rises; e.g. at 50
                // units per second with no ping-pong the x is -0.34, so the view reaches further
                // ahead.
                delta = target.position - kamera.ViewportToWorldPoint(new Vector3(targetRB.velocity.x * -0.0068f + menuCameraPingPong, 0.5f, point.z));
                cameraSpot.transform.position = target.position + delta;
                myTransform.position = SuperSmoothLerp(
                    oldCameraPosition,
                    oldTargetPosition,
                    cameraSpot.transform.position,
                    Time.deltaTime,
                    1.9f
                );
                // Storing both positions after the move gives the next frame's SuperSmoothLerp its
                // past values.
                oldCameraPosition = myTransform.position;
                oldTargetPosition = cameraSpot.transform.position;
            }


        if (!gameZoomMaxed)
        {
            if (target != null && targetRB != null)
            { 
                // The zoom eases toward 8 plus half the speed, so 40 units per second aims at 28;
                // once the size passes 30 it is clamped and gameZoomMaxed stops further speed
                // zoom.
                kamera.orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, 8f + (targetRB.velocity.magnitude * 0.5f), Time.deltaTime);

                if (kamera.orthographicSize > 30f)
                {
                    kamera.orthographicSize = 30f;
                    gameZoomMaxed = true;
                }

            }
        }
        else if(GameManager.IsDead)
        {
            // The size eases back toward 15 only after the zoom has maxed and the player is dead.
            kamera.orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, 15f, Time.deltaTime);
        }
    }

    Vector3 SuperSmoothLerp(Vector3 pastPosition, Vector3 pastTargetPosition, Vector3 targetPosition, float time, float speed)
    {
        Vector3 f;
        // Follows a target that moves linearly from pastTargetPosition to targetPosition over the
        // frame: the camera's offset decays by exp(-speed * time) and settles behind the target by
        // the target's step divided by speed * time.
        Vector3 f0 = pastPosition - pastTargetPosition + (targetPosition - pastTargetPosition) / (speed * time);
        f = targetPosition - (targetPosition - pastTargetPosition) / (speed * time) + f0 * Mathf.Exp(-speed * time);
        return f;
    }
    
    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
        cameraSpot = Instantiate(CameraSpot);
        cameraSpot.transform.position = target.position;
        transform.position = target.position;
        oldCameraPosition = transform.position;
        oldTargetFixedPosition = cameraSpot.transform.position;
        oldTargetPosition = target.position; // Alotetaan auton alustan paikka kameran halutulle
        targetRB = target.GetComponent<Rigidbody2D>();
    }
}
