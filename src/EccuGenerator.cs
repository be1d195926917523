/*
 * Builds an endless side-scrolling level at runtime. Start chooses the episode's cap settings,
 * loads that episode's art and terrain materials from Resources, spawns the startpoint and
 * reverse-roadblock prefabs, builds the first terrain piece, and moves the player onto it. Each
 * Update appends a new Terrain2D piece whenever the player nears the generation marker; each piece
 * continues from the previous piece's last vertex and is either flat or shaped by the
 * EndlessGeneratorMaster in BlockTypes[0]. When past pieces are being deleted, the oldest one is
 * destroyed and the reverse roadblock is moved onto the terrain that remains. The static Length
 * sums block widths and is reset when the component is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EccuGenerator : MonoBehaviour
{
    /// <summary>
    /// Passed to terrain.Startpoint when the first piece is built.
    /// </summary>
    public const float OFFSET = 600f;

    public Enums.Episode CurrentEpisodeArt;

    private Transform target;
    public int Checkpoint { get; set; }

    public Material Terrain2DMaterial { get; set; }
    public Material TerrainCapMaterial { get; set; }
    private Transform reverseRoadblock;
    private Collider2D reverseRoadblockCollider;

    public Enums.Vehicle Car;

    [Header("ENDLESS STUFF")]
    public bool EndlessLevel;
    [Space(4)]
    public bool Tornado;
    [Space(4)]
    public bool HeadWind = true;
    [Space(4)]
    public bool NPCCars;
    [Space(4)]
    public bool FlyingObstacles;
    public float FlyingObstaclesSpawnDistance = 20;
    [Space(4)]
    public bool SpawnGiftBox = true;
    public float FirstGiftBoxSpawnDistance = 40;
    public float GiftBoxSpawnDistance = 50;
    public bool SpawnBoosterBox = true;
    public float BoosterBoxSpawnDistance = 40;
    public float BoxRandomMaxYAddedSpawning = 5;
    [Space(4)]
    public bool SpawnTool;
    public float ToolRandomXAddedSpawning = 0;

    [Space(10)]
    public int EveryNthFlatTerrain;
    public bool DeletePastTerrains;
    [Space(10)]
    public TerrainBlock[] BlockTypes;
    public bool drawFlatTerrain { get; set; }
    /// <summary>
    /// This is static and only ever grows through +=, so OnDisable resets it to keep a reloaded
    /// scene from adding to the old total.
    /// </summary>
    public static int Length;
    /// <summary>
    /// A copy of the inspector array; SetStartpoint rebuilds BlockTypes from it.
    /// </summary>
    private List<TerrainBlock> BlockTypesList;
    public int ToolFixValue = 80;
    public float ToolSpawnDistance = 400;
    [Space(10)]
    Color backgroundColor = new Color(0.0f, 0.0f, 0.0f, 1f);
    int textureSize = 1;
    int capTextureTiling = 8;
    float capHeight = 8;
    float capOffset = 1.8f;
    // PRIVAATTI

    private static EccuGenerator _instance = null; 
    /// <summary>
    /// The instance is found lazily by searching the scene the first time it is read, then cached.
    /// </summary>
    public static EccuGenerator instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<EccuGenerator>();
            }
            return _instance;
        }
    }

    private GameObject _lastTerrain2D;
    private GameObject startpoint;
    private GameObject bosspoint;
    private GameObject destructibleObject;
    private GameObject level;
    /// <summary>
    /// The generation marker. Pieces are placed at this x, and it moves forward 100 units for each
    /// piece.
    /// </summary>
    private float _lastTargetPos;
    private List<GameObject> _createdTerrains;
    private int currentTerrainBlock = 0;
    private int lower = 0;
    /// <summary>
    /// Counts the generated pieces since the last forced flat piece; it is used with
    /// EveryNthFlatTerrain.
    /// </summary>
    private int terrainCounter;


    void Start ()
    {
		if(!PlayerProgression.Initialized)
        {
            // Without initialised progression, the episode comes from the inspector's
            // CurrentEpisodeArt.
            GameInfo.SelectedEpisode = BellariaUtils.CreateEpisode(CurrentEpisodeArt);
        }

        BlockTypesList = new List<TerrainBlock>(BlockTypes);
        if (target == null)
        {
            // Start later moves this object's parent, so the tagged player must have one.
            target = GameObject.FindGameObjectWithTag("Player").transform;
        }

        string episodePath;
        // Each case sets the Resources folder and the cap values that get copied onto every
        // terrain piece. Unknown episodes fall back to the CityOne settings.
        switch (GameInfo.SelectedEpisode.Code)
        {
            case (Enums.Episode.CityOne):
                episodePath = "Episodes/Cityone";
                // teemakohtaiset jutut
                Camera.main.backgroundColor = new Color(0.0f, 0.0f, 0.0f, 1f);
                textureSize = 1;
                capTextureTiling = 8;
                capHeight = 8;
                capOffset = 1.8f;
                break;
            case (Enums.Episode.CanyonOne):
                episodePath = "Episodes/CanyonOne";
                // teemakohtaiset jutut
                Camera.main.backgroundColor = new Color(0.0f, 0.0f, 0.0f, 1f);
                textureSize = 1;
                capTextureTiling = 8;
                capHeight = 8;
                capOffset = 0.9f;
                break;
            case (Enums.Episode.WinterOne):
                episodePath = "Episodes/WinterOne";
                // teemakohtaiset jutut
                Camera.main.backgroundColor = new Color(0.0f, 0.0f, 0.0f, 1f);
                textureSize = 1;
                capTextureTiling = 8;
                capHeight = 8;
                capOffset = 0.9f;
                break;
            default:
                episodePath = "Episodes/Cityone";
                // teemakohtaiset jutut
                Camera.main.backgroundColor = new Color(0.0f, 0.0f, 0.0f, 1f);
                textureSize = 1;
                capTextureTiling = 8;
                capHeight = 8;
                capOffset = 1.8f;
                break;
        }
        // Must run before SetStartpoint, because the materials it assigns are copied onto the
        // first piece.
        LoadGraphics(episodePath);

        

        // Must also run before SetStartpoint, which hands the startpoint object to
        // terrain.Startpoint.
        LoadObjects();

        // The list is created before SetStartpoint because that method adds the first piece to it.
        _createdTerrains = new List<GameObject>();
        if (_lastTerrain2D == null)
        {
            SetStartpoint();
        }

        // Translate moves the player's parent relative to where it is now: LEVEL_START_OFFSET to
        // the right, and up by the height of the first piece's first collider point plus 5.
        target.transform.parent.Translate(new Vector2(Constants.LEVEL_START_OFFSET,_lastTerrain2D.GetComponent<EdgeCollider2D>().points[0].y + 5));
        SmoothCamera2D.instance.SetTarget(target);

	}
	
    RaycastHit2D hit;
    RaycastHit2D[] hits;
	void Update ()
    {
        // Only one piece is removed per frame. For example, with 12 pieces it takes two frames to
        // get back down to 10.
        if(_createdTerrains.Count > 10 && DeletePastTerrains)
        {
            Destroy(_createdTerrains[0]);
            _createdTerrains.RemoveAt(0);

            if (reverseRoadblock != null)
            {
                // The roadblock's collider is switched off before the raycast, because disabled
                // colliders are not hit, so the ray cannot find the roadblock itself.
                reverseRoadblock.position = _createdTerrains[1].transform.position;
                reverseRoadblockCollider.enabled = false;
                // The ray is cast upward because generated surfaces sit above a piece's origin;
                // EndlessGeneratorMaster builds heights around 600.
                hit = Physics2D.Raycast(reverseRoadblock.transform.position, Vector2.up);
                bool placedOnTerrain = false;

                if (hit.collider != null)
                {
                    if (hit.collider.gameObject.name == "New Terrain2D" || hit.collider.CompareTag("terrain"))
                    {
                        reverseRoadblock.position = new Vector2(reverseRoadblock.position.x, hit.point.y);
                        if (reverseRoadblockCollider != null)
                        {
                            reverseRoadblockCollider.enabled = true;
                        }
                        placedOnTerrain = true;
                    }
                }

                // If the first hit is not terrain, every hit up to 2000 units is scanned, and the
                // roadblock ends at the last matching hit in array order. The collider is switched
                // back on whether or not anything matched.
                if (!placedOnTerrain)
                {
                    hits = Physics2D.RaycastAll(reverseRoadblock.transform.position, Vector2.up, 2000);
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].collider.gameObject.name == "New Terrain2D" || hits[i].collider.CompareTag("terrain"))
                        {                        
                            reverseRoadblock.position = new Vector2(reverseRoadblock.position.x, hits[i].point.y);
                        }
                    }

                    if (reverseRoadblockCollider != null)
                    {
                        reverseRoadblockCollider.enabled = true;
                    }
                }
            }
        }

        // New pieces come while the player is within 200 units of the marker. For example, with
        // the marker at 0 and the player at x 50, pieces are made at 100, 200 and 300 on
        // successive frames, then generation stops because 300 - 200 is not below 50.
        if (target.transform.position.x > (_lastTargetPos - 200.0f))
        {
            _lastTargetPos += 100f;
            if (currentTerrainBlock < BlockTypes.Length)
            {
                // Here every piece is flat and terrainCounter is left alone.
                if (drawFlatTerrain)
                {
                    // Are we past the percentage of previous terrain that needs to be coverd?
                    CreateNextFlatTerrain2D(new Vector2(_lastTargetPos, 0));
                }
                else
                {
                    // With EveryNthFlatTerrain 3, the counter runs 0, 1, 2 through three noise
                    // pieces; at 3 a flat piece is made and the counter resets to 0, then rises to
                    // 1. After the first cycle this gives two noise pieces per flat one. Setting
                    // it to 0 turns flat pieces off.
                    if(EveryNthFlatTerrain != 0 && terrainCounter >= EveryNthFlatTerrain)
                    {
                        CreateNextFlatTerrain2D(new Vector2(_lastTargetPos, 0.0f));
                        terrainCounter = 0;
                    }
                    else
                    {
                        CreateNextEndlessTerrain2D(new Vector2(_lastTargetPos, 0.0f));
                    }
                    terrainCounter++; 
                }
            }
        }
	}

    private void CreateNextFlatTerrain2D(Vector2 position)
    {
        GameObject newTerrain = TerrainEditor2D.InstantiateTerrain2D(position);

        TerrainEditor2D terrain = newTerrain.GetComponent<TerrainEditor2D>();
        terrain.MainMaterial = Terrain2DMaterial;
        terrain.CapMaterial = TerrainCapMaterial;
        terrain.CapHeight = capHeight;
        terrain.CapOffset = capOffset;
        terrain.CapTextureTiling = capTextureTiling;
        terrain.TextureSize = textureSize;
        terrain.CreateCap = true;
        EndlessGeneratorMaster generatorMaster = (EndlessGeneratorMaster)BlockTypes[0];

        // Starting from the previous piece's last vertex lets the flat piece join at the same
        // height. UpdateCollider runs after the geometry so the collider matches it.
        terrain.EmptyBlock(_lastTerrain2D.GetComponent<TerrainEditor2D>().GetLastVertexPoint());
        terrain.UpdateCollider();

        // Adding the piece here feeds both deletion in Update and the next piece's join point. The
        // "terrain" tag is what the roadblock raycast looks for.
        _createdTerrains.Add(newTerrain);
        _lastTerrain2D = newTerrain;
        newTerrain.tag = "terrain";
    }

    private void CreateNextEndlessTerrain2D(Vector2 position)
    {
        GameObject newTerrain = TerrainEditor2D.InstantiateTerrain2D(position);

        TerrainEditor2D terrain = newTerrain.GetComponent<TerrainEditor2D>();
        terrain.MainMaterial = Terrain2DMaterial;
        terrain.CapMaterial = TerrainCapMaterial;
        terrain.CapHeight = capHeight;
        terrain.CapOffset = capOffset;
        terrain.CapTextureTiling = capTextureTiling;
        terrain.TextureSize = textureSize;
        terrain.CreateCap = true;
        // BlockTypes[0] must be an EndlessGeneratorMaster, or this cast throws.
        EndlessGeneratorMaster generatorMaster = (EndlessGeneratorMaster)BlockTypes[0];

        terrain.EndlessTerrain(generatorMaster, _lastTerrain2D.GetComponent<TerrainEditor2D>().GetLastVertexPoint());
        terrain.UpdateCollider();

        _createdTerrains.Add(newTerrain);
        _lastTerrain2D = newTerrain;
        newTerrain.tag = "terrain";
    }

    private void LoadGraphics(string folderString)
    {
        GameObject[] gameTextures = Resources.LoadAll<GameObject>(folderString+"/Art");
        Material[] materials = Resources.LoadAll<Material>(folderString + "/Materials");

        // Each prefab in the episode's Art folder is instantiated at its own position.
        foreach(GameObject gameTexture in gameTextures)
        {
            GameObject instance = Instantiate(gameTexture);
        }
        foreach(Material material in materials)
        {
            // The "cap" check comes first, so a name containing both words becomes the cap
            // material. When several names match, the later one in load order wins.
            if (material.name.Contains("cap"))
            {
                TerrainCapMaterial = material;
            }
            else if(material.name.Contains("road"))
            {
                Terrain2DMaterial = material;
            }
        }
    }

    private void LoadObjects()
    {
        startpoint = Instantiate(Resources.Load<GameObject>("Common/Startpoint Endless"), new Vector3(0, 1000), Quaternion.identity) as GameObject;
        startpoint.name = "Startpoint";

        GameObject reverseRoad = Instantiate(Resources.Load<GameObject>("Common/ReverseRoadBlock"), new Vector3(0, 0), Quaternion.identity) as GameObject;
        reverseRoadblock = reverseRoad.transform;
        reverseRoadblock.name = "ReverseRoadblock";
        // The collider may sit on a child and may be missing, which is why Update null-checks it.
        reverseRoadblockCollider = reverseRoadblock.GetComponentInChildren<Collider2D>();
    }

    private void SetStartpoint()
    {
        GameObject startTerrain = TerrainEditor2D.InstantiateTerrain2D(Vector2.zero); //Create new Terrain2D, default=start

        TerrainEditor2D terrain = startTerrain.GetComponent<TerrainEditor2D>();
        terrain.MainMaterial = Terrain2DMaterial;
        terrain.CapMaterial = TerrainCapMaterial;
        terrain.CapHeight = capHeight;
        terrain.CapOffset = capOffset;
        terrain.CapTextureTiling = capTextureTiling;
        terrain.TextureSize = textureSize;
        terrain.CreateCap = true;
        BlockTypes = BlockTypesList.ToArray();
        foreach (TerrainBlock block in BlockTypes)
        {
            // Hill blocks add half their width and the others their full width. For example, an
            // endless block of width 100 plus a hill of width 80 gives a Length of 140.
            if ((block is HillGenerator2000))
            {
                Length += block.Width / 2;
            }
            else
            {
                Length += block.Width;
            }
        }

        terrain.Startpoint(startpoint, OFFSET); //Put Startpoint theme in terrain2d
        
        _lastTerrain2D = startTerrain.gameObject;
        terrain.UpdateCollider();
        _createdTerrains.Add(startTerrain);
        _lastTerrain2D = startTerrain;
        startTerrain.tag = "terrain";
    }

    private void OnDisable()
    {
        // Resets the static total described above.
        Length = 0;
    }
}
