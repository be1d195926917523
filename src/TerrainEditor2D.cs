/*
 * The game's own builder of one road block. EccuGenerator makes each block with
 * InstantiateTerrain2D, hands it the episode's materials and cap settings, lays its vertices with
 * Startpoint, EmptyBlock or EndlessTerrain and then puts them into the block's EdgeCollider2D with
 * UpdateCollider. The vertices are one unit apart and every block begins at the last vertex it is
 * given, so the road runs on unbroken in world space whatever the block object's position; the
 * vertices are kept in the block's local space, as the collider wants them.
 * Drawing the road and its cap is the engine's, so the materials and cap settings are only kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class TerrainEditor2D : MonoBehaviour
{
    /// <summary>
    /// Points in a start section and in a flat block: as many as EndlessGeneratorMaster gives for
    /// an endless block.
    /// </summary>
    private const int BLOCK_WIDTH = 100;

    public Material MainMaterial;
    public Material CapMaterial;
    public float CapHeight;
    public float CapOffset;
    public int CapTextureTiling;
    public int TextureSize;
    public bool CreateCap;

    // local space, one unit apart
    private List<Vector2> vertices = new List<Vector2>();

    /// <summary>
    /// Makes an empty block named New Terrain2D at the position, with a TerrainEditor2D and an
    /// EdgeCollider2D.
    /// </summary>
    public static GameObject InstantiateTerrain2D(Vector2 position)
    {
        GameObject terrain = new GameObject("New Terrain2D");
        terrain.transform.position = position;
        terrain.AddComponent<TerrainEditor2D>();
        terrain.AddComponent<EdgeCollider2D>();

        return terrain;
    }

    /// <summary>
    /// Lays the flat start section at height offset, beginning at the block's own x, and sets the
    /// startpoint object on its beginning. The startpoint becomes a child of the block, so it goes
    /// when the block is deleted.
    /// </summary>
    public void Startpoint(GameObject startpoint, float offset)
    {
        Vector2 firstVertex = new Vector2(transform.position.x, offset);

        vertices.Clear();
        for (int i = 0; i < BLOCK_WIDTH; i++)
        {
            AddVertex(new Vector2(firstVertex.x + i, offset));
        }

        if (startpoint != null)
        {
            startpoint.transform.position = new Vector3(firstVertex.x, firstVertex.y, startpoint.transform.position.z);
            startpoint.transform.parent = transform;
        }
    }

    /// <summary>
    /// Lays a flat block at the height of the last vertex.
    /// </summary>
    public void EmptyBlock(Vector2 lastVertex)
    {
        vertices.Clear();
        AddVertex(lastVertex);
        for (int i = 0; i < BLOCK_WIDTH; i++)
        {
            AddVertex(new Vector2(lastVertex.x + 1 + i, lastVertex.y));
        }
    }

    /// <summary>
    /// Lays a block with the heights EndlessGeneratorMaster gives, raised or lowered so that they
    /// go on from the last vertex; their x values are the master's own count, so only the heights
    /// are taken.
    /// </summary>
    public void EndlessTerrain(EndlessGeneratorMaster master, Vector2 lastVertex)
    {
        Vector2[] verts = master.GetVerts(lastVertex.y);

        vertices.Clear();
        AddVertex(lastVertex);
        for (int i = 0; i < verts.Length; i++)
        {
            AddVertex(new Vector2(lastVertex.x + 1 + i, verts[i].y - verts[0].y + lastVertex.y));
        }
    }

    /// <summary>
    /// The block's last vertex in world space, for the next block to begin from.
    /// </summary>
    public Vector2 GetLastVertexPoint()
    {
        Vector2 last = vertices[vertices.Count - 1];

        return new Vector2(last.x + transform.position.x, last.y + transform.position.y);
    }

    /// <summary>
    /// Puts the block's vertices into its EdgeCollider2D.
    /// </summary>
    public void UpdateCollider()
    {
        EdgeCollider2D edgeCollider = GetComponent<EdgeCollider2D>();
        if (edgeCollider == null)
        {
            edgeCollider = gameObject.AddComponent<EdgeCollider2D>();
        }

        edgeCollider.points = vertices.ToArray();
    }

    // worldVertex in world space, stored in the block's local space
    private void AddVertex(Vector2 worldVertex)
    {
        vertices.Add(new Vector2(worldVertex.x - transform.position.x, worldVertex.y - transform.position.y));
    }
}
