/*
 * Builds Length terrain points from Perlin noise on the first GetVerts call. It then hands them
 * out in consecutive slices, tracking position with the counters inherited from TerrainBlock.
 */
using UnityEngine;

public class HillGenerator2000: TerrainBlock 
{
	private float previousHeight;

	public int Length;

	[Range (-1f, 1f)]
	public float Height;

	public float Scale;

	public float Operator;

	private int pointCount;

	private Vector2[] points;
	private float octave = 1f;

	void Awake()
	{
		this.Width = this.Length;
	}

	public Vector2[] GetVerts(int count, float lastVertexPoint)
	{
		// Each point's height feeds the next point's noise, and octave grows by 0.1 per point, so
		// amplitude rises along the strip. lastVertexPoint is applied only on this first call.
		if(points == null)
		{
			Width = Length;
			points = new Vector2[Length];
			CountLeft = points.Length;
			octave = 1.0f;

			for(int i = 0; i < Length; i++)
			{
				points[i] = Noise(i, previousHeight, lastVertexPoint);
				previousHeight = points[i].y;
				octave += 0.1f;
			}
		}

		System.Collections.Generic.List<Vector2> ptz = new System.Collections.Generic.List<Vector2>();
		// Callers must keep CurrentCount + count within Length, since points has exactly Length
		// entries.
		for(int i = CurrentCount; i < CurrentCount + count; i ++)
		{
			ptz.Add(points[i]);
		}

		this.CountLeft -= count;
		this.CurrentCount += count;
		return ptz.ToArray();
	}

	private Vector2 Noise(float index, float y, float offset)
	{
		// The previous height both widens the coordinate scale and sets the second noise
		// coordinate.
		float coordScale = this.Scale + (y * 2);
		float perlin = Mathf.PerlinNoise((index + 1.0f) / Scale , y / coordScale) * octave;
		perlin *= Height;
		return new Vector2(index, perlin + offset);
	}
}
