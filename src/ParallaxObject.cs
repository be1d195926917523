/*
 * Moves a background layer by a fraction of each camera step to create parallax, reading the
 * camera position from SmoothCamera2D after the camera has moved.
 */
using UnityEngine;

public class ParallaxObject : MonoBehaviour
{
    private GameObject mainCamera;
    private float OldCameraX;
    private float OldCameraY;
    private Transform myTransform;
    private Transform mainCameraTransform;
    [Range(-1f, 2f)]
    public float MoveSpeedX;
    [Range(-1f, 2f)]
    public float MoveSpeedY;
    [Range(-30f, 30f)]
    public float OffSet;
    public bool Follow = true;
    private SpriteRenderer parallaxSprite;

    private void Start()
    {
        mainCamera = Camera.main.gameObject;
        mainCameraTransform = mainCamera.transform;
        OldCameraX = mainCameraTransform.position.x;
        OldCameraY = mainCameraTransform.position.y;
        myTransform = transform;
        // Starts centred on the camera horizontally and raised by OffSet.
        myTransform.position = new Vector3(mainCameraTransform.position.x, mainCameraTransform.position.y + OffSet, myTransform.position.z);
    }

    private void LateUpdate()
    {
        if (Follow)
        {
            if (OldCameraX != SmoothCamera2D.instance.oldCameraPosition.x || OldCameraY != SmoothCamera2D.instance.oldCameraPosition.y)
            {
                // A speed of 1 keeps pace with the camera, 0 stays fixed in the world and negative
                // values move against it; e.g. a 2 unit camera step with MoveSpeedX 0.5 moves the
                // layer 1 unit.
                myTransform.Translate((Vector2.right * (SmoothCamera2D.instance.oldCameraPosition.x - OldCameraX) * MoveSpeedX) + (Vector2.up * (SmoothCamera2D.instance.oldCameraPosition.y - OldCameraY) * MoveSpeedY));
            }
            // Stored every frame, so the next frame moves the layer only by the new camera step.
            OldCameraX = SmoothCamera2D.instance.oldCameraPosition.x;
            OldCameraY = SmoothCamera2D.instance.oldCameraPosition.y;
        }
    }
}
