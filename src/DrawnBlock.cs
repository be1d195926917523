/*
 * Holds a hand-made terrain shape as a fixed vertex array and hands it out in consecutive chunks
 * through GetVerts. CreateObjectPool turns on the renderers and colliders of the block's placed
 * objects and shifts them to the block's start point.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawnBlock : TerrainBlock
{
    public Vector3[] Vertices;
    public TerrainObject[] Objects;

	void Start()
    {
    }

    private Vector3[] points;

    public bool IsObjectPoolCreated { get { return _isObjectPoolCreated; } } private bool _isObjectPoolCreated = false;

	public Vector2[] GetVerts(int count, float lastVertexPoint)
    {
        if (points == null)
        {
            // These run on the first call only, so CountLeft starts at Width.
            this.CountLeft = this.Width;
            points = Vertices;
        }

        List<Vector2> list = new List<Vector2>();
        // A chunk of count items reads 2*count entries, starting at 2*CurrentCount. For example,
        // CurrentCount 3 and count 2 read indices 6 to 9.
        for (int i = this.CurrentCount * 2; i < (this.CurrentCount * 2) + (count * 2); i++)
        {
            // The implicit Vector3-to-Vector2 conversion drops z.
            list.Add(points[i]);   
        }

        this.CurrentCount += count;
        this.CountLeft -= count;

        return list.ToArray();
    }

    public void CreateObjectPool(Vector2 startPoint)
    {
        foreach (TerrainObject obj in Objects)
        {
            Collider2D collider = obj.GetComponent<Collider2D>();

            if (collider == null) 
            {
                collider = obj.GetComponentInChildren<Collider2D>();
            }
             
            SpriteRenderer[] sprites = obj.gameObject.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sprite in sprites)
            {
                sprite.enabled = true;
            }

            if (collider != null)
            {
                collider.enabled = true;
            }
            // The offset is added to each object's current position, so each call shifts the
            // objects again; _isObjectPoolCreated records that it has run.
            obj.transform.position += new Vector3(startPoint.x, startPoint.y);
        }
        _isObjectPoolCreated = true;
    }
}
