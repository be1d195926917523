/*
 * Keeps a row of equally wide child sprites tiling endlessly as the camera moves, by moving the
 * tile at one end of the row to the other end. The children are treated as a ring in child order,
 * with leftMostSprite and rightMostSprite indexing its two ends and wrapping around the array.
 */
using UnityEngine;

public class LoopObject : MonoBehaviour

{
    private Transform myTransform;
    private Transform cameraTransform;
    private Transform[] sprites;
    private float spriteWidth;
    private int leftMostSprite;
    private int rightMostSprite;


    private void Start()
    {
        myTransform = transform;
        sprites = new Transform[myTransform.childCount];

        for (int i = 0; i < myTransform.childCount; i++)
        {
            sprites[i] = myTransform.GetChild(i);
        }
        rightMostSprite = sprites.Length - 1;
        // Every tile is taken to be as wide as the first child, and the jump distances below
        // depend on this.
        spriteWidth = sprites[0].GetComponent<SpriteRenderer>().bounds.size.x;
        var mainCamera = GameObject.Find("Main Camera");
        if (mainCamera != null)
        {
            cameraTransform = mainCamera.transform;
        }
    }

    private void Update()
    {
        // Once the left tile lies more than 2.5 widths left of the camera, it jumps right by the
        // whole row length (three tiles of width 10 move it 30 units), and both ends advance one
        // slot.
        if (sprites[leftMostSprite].position.x < cameraTransform.position.x - spriteWidth * 2.5f)
        {
            Vector3 tempVector = new Vector3(sprites[leftMostSprite].position.x + spriteWidth * sprites.Length, sprites[leftMostSprite].position.y, myTransform.position.z);

            sprites[leftMostSprite].position = tempVector;
            leftMostSprite++;
            rightMostSprite++;
            if (leftMostSprite >= sprites.Length)
            { leftMostSprite = 0; }
            if (rightMostSprite >= sprites.Length)
            { rightMostSprite = 0; }
        }
        else if (sprites[leftMostSprite].position.x + spriteWidth > cameraTransform.position.x)
        {
            // When the camera has moved back far enough that the left tile's right edge is past
            // it, the right tile is placed one width before the left tile and both indices step
            // back.
            Vector3 tempVector = new Vector3(sprites[leftMostSprite].position.x - spriteWidth, sprites[leftMostSprite].position.y, myTransform.position.z);

            sprites[rightMostSprite].position = tempVector;
            leftMostSprite--;
            rightMostSprite--;
            if (leftMostSprite < 0)
            { leftMostSprite = sprites.Length - 1; }
            if (rightMostSprite < 0)
            { rightMostSprite = sprites.Length - 1; }
        }
    }
}
