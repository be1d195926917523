/*
 * Produces the height profile for one endless terrain piece per GetVerts call. Each call samples
 * one-dimensional Perlin noise at a global index that keeps rising across calls, so the noise
 * continues from piece to piece. Each sample is scaled by a multiplier that grows as it goes and
 * set on a baseline of 600. Heights from child EndlessGeneratorChild objects named "EndlessChild"
 * are then added: in parallel mode all active children are summed, otherwise one unused child
 * supplies them and the children swap roles when it runs low. Awake fixes Width at 100 and scales
 * Frequency down.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessGeneratorMaster : TerrainBlock
{
    [Space(10)]
    [Range(-1, 1)]
    public float Amplitude = 0.1f;
    [Range(0.01f, 1)] //0.01 enkä 0 koska tarvitaan luku jolla voi kertoa X
    public float AmplitudeMultiplier = 0.05f;
    /// <summary>
    /// After each call, AmplitudeMultiplier shrinks by itself divided by this value. For example,
    /// 0.05 with a divider of 1000 becomes 0.04995.
    /// </summary>
    public int AmplMultipDivider = 1000;
    [Space(10)]
    public float Frequency = 10f;
    [Space(10)]
    public float Seed = 1;
    [Space(10)]
    public bool ChildsInParallel = true;

    private Vector2[] points;
    private Vector2[] childPoints;
    /// <summary>
    /// Grows by AmplitudeMultiplier for every sample and is never reset. After a first call of 100
    /// samples at 0.05, it is 1 + 100 × 0.05 = 6, so the hills grow taller with distance.
    /// </summary>
    private float heightMultiplier = 1;
    bool ChangeChildTerrain = false;

    private int terrainWidth = 100;
    public int currentI = 0;

    public bool randomSeed;

    /// <summary>
    /// Each child's next chunk starts from its previous last point, moved one unit further in x.
    /// </summary>
    private Vector2 firstChildTerrain_LastVertexPoint = new Vector2(0, 0);
    private Vector2 secondChildTerrain_LastChildVertexPoint = new Vector2(0, 0);

    void Awake()
    {
        if (randomSeed)
        {
            // Random.Range with int arguments returns a whole number from 0 to 4999.
            Seed = Random.Range(0, 5000);
        }
        Width = terrainWidth;
        // This divides the field in place. For example, an inspector value of 10 becomes a step of
        // 0.001 per sample index.
        Frequency = Frequency / 10000;
    }

    public Vector2[] GetVerts(float lastVertexPoint)
    {
        points = new Vector2[Width];
        CountLeft = points.Length;
        float amplitude = 0;
        if (ChildsInParallel)
        {
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    // The first active EndlessChild fills childPoints; any further ones are added
                    // onto it in the next branch. Only this first child's Amplitude lowers the
                    // baseline, and the result is kept from going below 0.
                    if (child.name == "EndlessChild" && childPoints == null)
                    {
                        childPoints = child.GetComponent<EndlessGeneratorChild>().GetChildPoints(Width, firstChildTerrain_LastVertexPoint);
                        amplitude += child.GetComponent<EndlessGeneratorChild>().Amplitude;
                        if (amplitude < 0)
                        {
                            amplitude = 0;
                        }
                        firstChildTerrain_LastVertexPoint = childPoints[childPoints.Length - 1];
                        firstChildTerrain_LastVertexPoint.x++;
                    }
                    else if(child.name == "EndlessChild" && childPoints != null)
                    {
                        Vector2[] child2Points = child.GetComponent<EndlessGeneratorChild>().GetChildPoints(Width, secondChildTerrain_LastChildVertexPoint);
                        for (int i = 0; i < childPoints.Length; i++)
                        {
                            // Heights are summed only where both children report the same x. Their
                            // x values line up as long as both children move forward by the same
                            // Width from their carry-over points.
                            if(childPoints[i].x == child2Points[i].x)
                            {
                                childPoints[i].y += child2Points[i].y;
                            }
                            else
                            {
                                Debug.Log("ERROR: ERIT INDEKSIT ...TANA. PELI SEIS JA DEBUGGAAMAAN!!!! " + childPoints[i].x + " " + child2Points[i].x);
                            }
                        }
                        secondChildTerrain_LastChildVertexPoint = child2Points[child2Points.Length - 1];
                        secondChildTerrain_LastChildVertexPoint.x++;
                    }
                }
            }
        }
        else
        {
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    EndlessGeneratorChild childy = child.GetComponent<EndlessGeneratorChild>();
                    // In sequential mode, the first active EndlessChild that is not marked Used
                    // supplies the points.
                    if(child.name == "EndlessChild" && childPoints == null && !childy.Used)
                    {
                        childPoints = childy.GetChildPoints(Width, firstChildTerrain_LastVertexPoint);
                        amplitude += childy.Amplitude;
                        if (amplitude < 0)
                        {
                            amplitude = 0;
                        }
                        firstChildTerrain_LastVertexPoint = childPoints[childPoints.Length - 1];
                        firstChildTerrain_LastVertexPoint.x++;
                        // Fewer than 100 points left is less than one full piece at Width 100, so
                        // the roles are flagged to swap.
                        if(childy.CountLeft < 100)
                        {
                            ChangeChildTerrain = true;
                        }
                    }
                }
            }
            if (ChangeChildTerrain)
            {
                // Flips Used on every child transform, swapping which child is used and which is
                // not.
                foreach (Transform child in transform)
                {
                    EndlessGeneratorChild childy = child.GetComponent<EndlessGeneratorChild>();
                    if (childy.Used)
                    {
                        childy.Used = false;
                    }
                    else
                    {
                        childy.Used = true;
                    }
                }
                ChangeChildTerrain = false;
            }
        }

        for (int i = 0; i < Width; i++)
        {
            // Sampling at currentI rather than i lets call n cover indices 100n to 100n+99, so
            // consecutive pieces join smoothly in the noise.
            points[i] = Noise(currentI, Frequency);
            points[i].y *= heightMultiplier;
            // For example, a noise value of 0.05 with multiplier 1 and a child amplitude of 20
            // gives 0.05 + 580 = 580.05.
            points[i].y += 600 - amplitude;
            heightMultiplier += AmplitudeMultiplier;
            currentI++;
        }
        AmplitudeMultiplier -= AmplitudeMultiplier / AmplMultipDivider;

        List<Vector2> pointsList = new List<Vector2>();
        if(childPoints != null)
        {
            for (int i = 0; i < Width; i++)
            {
                // Child heights are added slot by slot while x keeps the noise index. childPoints
                // is cleared afterwards so the next call asks the children again.
                points[i].y += childPoints[i].y;
                pointsList.Add(points[i]);
            }
            childPoints = null;
        }
        else
        {
            for (int i = 0; i < Width; i++)
            {
                pointsList.Add(points[i]);
            }
        }

        // CountLeft was set to Width at the top of the call, so it always ends at 0 here.
        CountLeft -= Width;
        CurrentCount += Width;

        return pointsList.ToArray();
    }

    private Vector2 Noise(float index, float freq)
    {
        // Noise is sampled along one row (y = 0) and Seed shifts the starting point. The returned
        // x is the raw index, not a world distance.
        float y = Mathf.PerlinNoise((index+Seed) * freq, 0f) * Amplitude;
        return new Vector2(index, y);
    }

}
