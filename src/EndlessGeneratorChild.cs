/*
 * One noise layer under an EndlessGeneratorMaster, on a child named EndlessChild. The master adds
 * its points to its own (ChildsInParallel) or takes the children in turn, switching to the unused
 * one when CountLeft falls under 100. Its noise is made in the master's manner, with its own Seed
 * and Frequency, and scaled by Amplitude, so each point lies between 0 and Amplitude; the master
 * lowers its base height by the Amplitude for that.
 */
using UnityEngine;

public class EndlessGeneratorChild : MonoBehaviour
{
    public float Amplitude = 10f;
    public float Frequency = 10f;
    public float Seed = 1;

    /// <summary>
    /// How many points the child gives before it starts over.
    /// </summary>
    public int Length = 1000;

    /// <summary>
    /// Set by the master when the children are taken in turn: a used child is passed over.
    /// </summary>
    public bool Used;

    public int CountLeft { get; set; }

    void Awake()
    {
        // the same scale as the master's Frequency
        Frequency = Frequency / 10000;
        CountLeft = Length;
    }

    /// <summary>
    /// Gives width points whose x runs on one unit at a time from lastVertexPoint.x, so two
    /// children given the same x give points the master can add together.
    /// </summary>
    public Vector2[] GetChildPoints(int width, Vector2 lastVertexPoint)
    {
        // spent: start over
        if (CountLeft < width)
        {
            CountLeft = Length;
        }

        Vector2[] points = new Vector2[width];
        for (int i = 0; i < width; i++)
        {
            points[i] = Noise(lastVertexPoint.x + i, Frequency);
        }

        CountLeft -= width;

        return points;
    }

    private Vector2 Noise(float index, float freq)
    {
        float y = Mathf.PerlinNoise((index + Seed) * freq, 0f) * Amplitude;
        return new Vector2(index, y);
    }
}
