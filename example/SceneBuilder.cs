/*
 * The game's scene and prefabs, built in code as the editor's scene and asset files would hold them,
 * with blank placeholder art. Register hands the engine the prefabs and assets (GameInit's
 * GameManagerGO, each episode's level, each vehicle's car, the startpoint, the reverse road block,
 * the episodes' materials) and scene 0, which SceneManager.LoadScene(0) builds again. Only what the
 * game's code looks up or needs is here: the names, tags and paths the scripts look up and the
 * serialized fields they read. The buttons call what the inspector would have them call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PHP;

/// <summary>
/// Builds the game's prefabs and scene 0 in code and hands them to Host: Register passes
/// RegisterAssets to Host.Build and registers BuildScene as scene 0's builder. RegisterAssets
/// creates the prefabs and assets once, filling the static prefab fields that LevelPrefab, Hazards,
/// NPCCart and BuildScene later wire into components, so it has to run before any level or scene is
/// built from them. BuildScene lays out the scene's managers, camera, menus, HUD and screen parts,
/// linking buttons to GameEvents, UIManagerGame and other components through persistent or runtime
/// listeners. Panel records which screen panel each menu animator trigger brings in, in the shared
/// Screens map. Small helpers at the end make named nodes, UI elements, named sprites and sound
/// assets, so each object carries the name the game's scripts look up.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Prefabs created by RegisterAssets and wired into components by LevelPrefab, Hazards, NPCCart
    /// and BuildScene's parts; each stays null until RegisterAssets has run, so anything built
    /// earlier would receive null references.
    /// </summary>
    private static GameObject gameManagerPrefab;
    private static GameObject cameraSpotPrefab;
    private static RectTransform packetContentPrefab;
    private static RectTransform boosterIconPrefab;
    private static RectTransform rewardItemPrefab;
    private static GameObject npcCharacterPrefab;
    private static GameObject carrotPrefab;
    private static GameObject flyingObstaclePrefab;
    private static GameObject snowFlakesPrefab;
    private static GameObject arsePrefab;
    /// <summary>
    /// Nine UI cards made by HazardPrefabs: indices 0 to 7 become the HUD's tutorials and index 8,
    /// renamed, its one easter egg (see ScreenParts).
    /// </summary>
    private static GameObject[] tutorialPrefabs;

    /// <summary>
    /// The screen panel that each of the menu animator's screen triggers brings in, as its clips
    /// would; the host shows the one that the last of them names.
    /// </summary>
    public static Dictionary<string, Transform> Screens = new Dictionary<string, Transform>();

    /// <summary>
    /// Registers the prefabs, the assets and scene 0 with the engine.
    /// </summary>
    public static void Register()
    {
        // RegisterAssets is handed to Host.Build rather than called here; BuildScene reads the
        // static prefab fields it fills, so the assets must exist before scene 0 is first built.
        Host.Build(RegisterAssets);
        // Scene 0 is registered as a method, not a finished hierarchy, so each rebuild creates new
        // objects; Panel then overwrites the Screens entries with the new panels, since the static
        // map is never cleared here.
        Host.RegisterScene(0, BuildScene);
    }

    #region Assets

    /// <summary>
    /// The order of the calls matters: the static fields and the shared part prefabs must be filled
    /// before LevelPrefab and CarPrefab read them. In every case the object returned by Host.Asset
    /// is the one kept and wired, whether or not a path is given.
    /// </summary>
    private static void RegisterAssets()
    {
        // UI prefabs come back as RectTransforms from their builders, so their GameObject is what
        // goes to Host.Asset, and the RectTransform is fetched again from the returned object.
        gameManagerPrefab = Host.Asset(null, GameManagerPrefab());
        cameraSpotPrefab = Host.Asset(null, new GameObject("CameraSpot"));
        packetContentPrefab = Host.Asset(null, PacketContentPrefab().gameObject).GetComponent<RectTransform>();
        boosterIconPrefab = Host.Asset(null, BoosterIconPrefab().gameObject).GetComponent<RectTransform>();
        rewardItemPrefab = Host.Asset(null, Ui("Reward Item", null).gameObject).GetComponent<RectTransform>();
        // Must come before the LevelPrefab calls below: NPCCart puts npcCharacterPrefab on each
        // level's NPC seat.
        npcCharacterPrefab = Host.Asset(null, NPCCharacterPrefab());
        // Fills carrotPrefab, flyingObstaclePrefab, snowFlakesPrefab and arsePrefab, which Hazards
        // wires into each level, plus the tutorial cards ScreenParts uses when the scene is built.
        HazardPrefabs();

        // These part prefabs are made once and shared: all three levels' pools, wind generators
        // and arse droppers point at the same objects.
        GameObject carPart = Host.Asset(null, new GameObject("Flying Car Part"));
        carPart.AddComponent<SpriteRenderer>();
        carPart.AddComponent<ScaleInDuringFlying>();
        GameObject wreckagePart = Host.Asset(null, new GameObject("Wreckage Part"));
        wreckagePart.AddComponent<SpriteRenderer>();
        wreckagePart.AddComponent<Rigidbody2D>();
        wreckagePart.AddComponent<WreckagePart>().wreckageSpatter = false;
        // The one oil prefab serves each level's OilLeakPool and also its arse dropper's oil ball.
        GameObject oil = Host.Asset(null, OilPrefab());
        GameObject windParticle = Host.Asset(null, new GameObject("Wind Particle"));
        windParticle.AddComponent<ParticleSystem>();

        // One level per episode, each stored as level 1 under its episode folder; the three
        // LevelPrefab calls differ only in the episode art setting and in the snowballs added for
        // WinterOne.
        Host.Asset("Episodes/Cityone/Levels/1", LevelPrefab(Enums.Episode.CityOne, carPart, wreckagePart, oil, windParticle));
        Host.Asset("Episodes/CanyonOne/Levels/1", LevelPrefab(Enums.Episode.CanyonOne, carPart, wreckagePart, oil, windParticle));
        Host.Asset("Episodes/WinterOne/Levels/1", LevelPrefab(Enums.Episode.WinterOne, carPart, wreckagePart, oil, windParticle));

        // Each episode folder gets the same pair of materials; the cap's asset path ends in cap
        // while its object name is "road cap".
        foreach (string folder in new string[] { "Episodes/Cityone", "Episodes/CanyonOne", "Episodes/WinterOne" })
        {
            Host.Asset(folder + "/Materials/road", Named(new Material(), "road"));
            Host.Asset(folder + "/Materials/cap", Named(new Material(), "road cap"));
        }

        // Shared by all four cars: the propeller prefab with its trigger circle and animator, the
        // tire fire particles given to each Tire, and the hubcap prefab the wheel wells refer to.
        GameObject propeller = Host.Asset(null, new GameObject("Propeller"));
        propeller.AddComponent<Animator>();
        propeller.AddComponent<CircleCollider2D>().isTrigger = true;
        propeller.AddComponent<Propeller>();
        GameObject tireFire = Host.Asset(null, new GameObject("Tire Fire"));
        tireFire.AddComponent<ParticleSystem>();
        GameObject hubcap = Host.Asset(null, new GameObject("Hubcap"));
        hubcap.AddComponent<Rigidbody2D>();
        hubcap.AddComponent<SpriteRenderer>().sprite = Art("hubcap");

        // The prefab path and Car.CarNumber are paired only here, so changing a pairing changes
        // which vehicle code a car loaded from that path carries.
        Host.Asset("Vehicles/InterceptorOne", CarPrefab(Enums.Vehicle.First, propeller, tireFire, hubcap));
        Host.Asset("Vehicles/MonstertruckOne", CarPrefab(Enums.Vehicle.Second, propeller, tireFire, hubcap));
        Host.Asset("Vehicles/SportsCarOne", CarPrefab(Enums.Vehicle.Third, propeller, tireFire, hubcap));
        Host.Asset("Vehicles/RallyCarOne", CarPrefab(Enums.Vehicle.Fourth, propeller, tireFire, hubcap));

        // Tagged Startpoint so it can be found by tag; it has no renderer or collider, only
        // StartpointBlock.
        GameObject startpoint = Host.Asset("Common/Startpoint Endless", new GameObject("Startpoint Endless"));
        startpoint.tag = "Startpoint";
        startpoint.AddComponent<StartpointBlock>();
        GameObject reverseRoadBlock = Host.Asset("Common/ReverseRoadBlock", new GameObject("ReverseRoadBlock"));
        // The road block's collider sits on a child named Block, while the root carries no
        // components of its own.
        Node("Block", reverseRoadBlock.transform).AddComponent<BoxCollider2D>();
    }

    /// <summary>
    /// GameInit's GameManagerGO: what outlives a scene load, the sound manager listening to the
    /// game's static events with it.
    /// </summary>
    private static GameObject GameManagerPrefab()
    {
        GameObject go = new GameObject("Game Manager");
        go.AddComponent<GameManager>();

        // Every sound field is filled with an FMODAsset built by Sound, whose path and name are
        // both the event string given here.
        BobSoundManager sound = go.AddComponent<BobSoundManager>();
        sound.MusicAsset = Sound("event:/Music/Music");
        sound.UIClickAsset = Sound("event:/UI/Click");
        // A linear curve from (0,0) to (1,1): inside that range it returns its input, e.g. 0.3
        // evaluates to 0.3.
        sound.GearShiftingAudioCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        sound.WindOfChangeAsset = Sound("event:/FX/Wind");
        sound.MetalImpactAsset = Sound("event:/FX/MetalImpact");
        sound.WindShieldImpactAsset = Sound("event:/FX/WindShieldImpact");
        sound.TyreScreechAsset = Sound("event:/FX/TyreScreech");
        sound.MetalScrapeAsset = Sound("event:/FX/MetalScrape");
        sound.BoostAsset = Sound("event:/FX/Boost");
        sound.FlamesAsset = Sound("event:/FX/Flames");
        sound.ExplosionAsset = Sound("event:/FX/Explosion");
        sound.GamePlayFX = Sound("event:/FX/GamePlay");
        sound.PrizeTadaa = Sound("event:/FX/PrizeTadaa");
        sound.ItemCollect = Sound("event:/FX/ItemCollect");
        sound.PointCountAsset = Sound("event:/FX/PointCount");
        sound.CopterAsset = Sound("event:/FX/Copter");
        sound.TurboPffftAsset = Sound("event:/FX/TurboPffft");
        return go;
    }

    /// <summary>
    /// An episode's level: the road generator with its noise layers, which sends the toolbox too
    /// along the road (which starts at x 0, height 600), the pools the car's damage draws from, a
    /// seat where an NPC driver is loaded, the hazards and the backgrounds.
    /// </summary>
    private static GameObject LevelPrefab(Enums.Episode episode, GameObject carPart, GameObject wreckagePart, GameObject oil, GameObject windParticle)
    {
        GameObject level = new GameObject("Level");
        // The generator sits on the level root, and the nodes created below are children of that
        // root, so all their positions are local to it.
        EccuGenerator generator = level.AddComponent<EccuGenerator>();
        generator.CurrentEpisodeArt = episode;
        generator.EndlessLevel = true;
        generator.DeletePastTerrains = true;
        generator.SpawnTool = true;
        // the road is made only about 250 ahead of the car: the toolbox comes back where there is road
        generator.ToolSpawnDistance = 200;
        level.AddComponent<windgenerator>().windParticlePrefab = windParticle;

        GameObject master = Node("Endless Generator", level.transform);
        // BlockTypes holds a single entry, the master; the two EndlessChild nodes under it are
        // separate components, the second given Seed 500 and the first keeping whatever default
        // the component has.
        generator.BlockTypes = new TerrainBlock[] { master.AddComponent<EndlessGeneratorMaster>() };
        Node("EndlessChild", master.transform).AddComponent<EndlessGeneratorChild>();
        Node("EndlessChild", master.transform).AddComponent<EndlessGeneratorChild>().Seed = 500;

        // Three pools under the level, one per damage effect prefab; here each DynamicPool only
        // receives its prefab.
        Node("FlyingCarPartsPool", level.transform).AddComponent<DynamicPool>().prefab = carPart;
        Node("FlyingWreckagePartsPool", level.transform).AddComponent<DynamicPool>().prefab = wreckagePart;
        Node("OilLeakPool", level.transform).AddComponent<DynamicPool>().prefab = oil;

        // Hazards gets the oil prefab only for the arse dropper's oil ball; Backgrounds takes no
        // prefabs.
        Hazards(episode, level.transform, oil);
        Backgrounds(level.transform);
        return level;
    }

    /// <summary>
    /// The prize box, the booster box and the toolbox, each with its parachute under a root that
    /// sends it ahead of the car along the road; till then each waits at the start, held still.
    /// </summary>
    private static void Boxes()
    {
        // Box returns the child that carries the art, so each box script, its parachute and its
        // hinge go on that child, while the root above it holds the ReusableBox.
        Prizebox prizeBox = Box("Prize Box").AddComponent<Prizebox>();
        prizeBox.Parachute = Parachute(prizeBox.transform);

        Boosterbox boosterBox = Box("Booster Box").AddComponent<Boosterbox>();
        boosterBox.Parachute = Parachute(boosterBox.transform);
        // One row per value of Enums.BoosterItems in enum order, each with a sprite named after
        // the value, so a new enum value gets a row without changes here.
        List<Boosterbox.Row> boosters = new List<Boosterbox.Row>();
        foreach (Enums.BoosterItems item in System.Enum.GetValues(typeof(Enums.BoosterItems)))
        {
            Boosterbox.Row row = new Boosterbox.Row();
            row.booster = item;
            row.sprite = Art(item.ToString());
            boosters.Add(row);
        }
        boosterBox.boosters = boosters.ToArray();

        Toolbox toolbox = Box("Toolbox").AddComponent<Toolbox>();
        toolbox.Parachute = Parachute(toolbox.transform);
    }

    private static GameObject Box(string name)
    {
        // Both the root and its child are tagged collectablebox, so either can be matched by that
        // tag; the root's ReusableBox checks only the Default layer.
        GameObject root = new GameObject("Reusable " + name);
        root.tag = "collectablebox";
        root.AddComponent<ReusableBox>().layerToCheck = LayerMask.GetMask("Default");
        GameObject box = Node(name, root.transform);
        box.tag = "collectablebox";
        // Kinematic, so gravity and collisions leave the box where it is until its body is
        // switched to dynamic; the trigger collider reports contacts without pushing the car.
        box.AddComponent<Rigidbody2D>().isKinematic = true;
        box.AddComponent<BoxCollider2D>().isTrigger = true;
        box.AddComponent<SpriteRenderer>().sprite = Art(name);
        return box;
    }

    private static GameObject Parachute(Transform box)
    {
        GameObject parachute = Node("Parachute", box);
        // The parachute hangs 1.5 units above the box, and that same offset becomes the hinge's
        // anchor, so the joint is placed at the parachute's origin in the box's space.
        parachute.transform.localPosition = new Vector3(0, 1.5f, 0);
        // Unlike the kinematic box, the parachute gets a dynamic body, and the hinge below links
        // the two.
        parachute.AddComponent<Rigidbody2D>();
        parachute.AddComponent<BoxCollider2D>().isTrigger = true;
        parachute.AddComponent<SpriteRenderer>().sprite = Art("parachute");
        parachute.AddComponent<ToolboxParachute>();
        Node("Bling", parachute.transform).AddComponent<ParticleSystem>();
        // The hinge goes on the box: the box is the joint's own body and the parachute's
        // Rigidbody2D the connected one, which is why that body has to be added before this line.
        HingeJoint2D joint = box.gameObject.AddComponent<HingeJoint2D>();
        joint.connectedBody = parachute.GetComponent<Rigidbody2D>();
        joint.anchor = parachute.transform.localPosition;
        return parachute;
    }

    /// <summary>
    /// The prefabs the hazards make copies of: the tornado's invisible target, a flying obstacle
    /// with its Sprite, the snow a hit snowball sprays, and the debug dropper's arse, which goes
    /// three seconds after it hits something; and the HUD's tutorial cards, the last an easter egg.
    /// </summary>
    private static void HazardPrefabs()
    {
        // Each hazard prefab is created and handed to Host.Asset first, then its components are
        // added to the returned object.
        carrotPrefab = Host.Asset(null, new GameObject("Carrot To Catch"));
        carrotPrefab.AddComponent<CarrotToCatch>();
        flyingObstaclePrefab = Host.Asset(null, new GameObject("Flying Obstacle"));
        flyingObstaclePrefab.AddComponent<Rigidbody2D>();
        flyingObstaclePrefab.AddComponent<FlyingObstacle>();
        Node("Sprite", flyingObstaclePrefab.transform).AddComponent<SpriteRenderer>();
        snowFlakesPrefab = Host.Asset(null, new GameObject("Snow Flakes"));
        snowFlakesPrefab.AddComponent<ParticleSystem>();
        arsePrefab = Host.Asset(null, new GameObject("Arse"));
        arsePrefab.AddComponent<Rigidbody2D>();
        arsePrefab.AddComponent<CircleCollider2D>();
        arsePrefab.AddComponent<SpriteRenderer>().sprite = Art("arse");
        arsePrefab.AddComponent<arsedestroyer>();
        // Nine cards named Tutorial 0 to Tutorial 8; the last is renamed after the loop, so its
        // name no longer follows that pattern.
        tutorialPrefabs = new GameObject[9];
        for (int i = 0; i < tutorialPrefabs.Length; i++)
        {
            tutorialPrefabs[i] = Host.Asset(null, Ui("Tutorial " + i, null).gameObject);
        }
        tutorialPrefabs[8].name = "Easter Egg";
    }

    /// <summary>
    /// The level's hazards along the road: the tornado behind the start, which chases the car
    /// once it takes off after three seconds; the flying obstacles thrown 100 ahead of the car; an
    /// NPC cart, a bouncer, in the winter the snowballs waiting to be set loose, and an oil fire
    /// that lights when the car comes within 400, in water that can put it out; and the debug
    /// dropper with its flags off.
    /// </summary>
    private static void Hazards(Enums.Episode episode, Transform level, GameObject oil)
    {
        GameObject tornadoObject = Node("Tornado", level);
        // At local (0, 610) the tornado starts 10 above the road's start height of 600, at the x
        // where the road begins.
        tornadoObject.transform.localPosition = new Vector3(0, 610, 0);
        CircleCollider2D area = tornadoObject.AddComponent<CircleCollider2D>();
        area.isTrigger = true;
        // The trigger area starts disabled, and nothing in this builder enables it.
        area.enabled = false;
        BrokenPartDispenser parts = tornadoObject.AddComponent<BrokenPartDispenser>();
        // Fills three rows of PartVariations, which is indexed without being allocated here, so
        // the array must already hold at least three slots; hit force limits are 2·i, i.e. 0, 2
        // and 4, with sprites "tornado piece 0" to "tornado piece 2".
        for (int i = 0; i < 3; i++)
        {
            parts.PartVariations[i] = new BrokenPartDispenser.Row();
            parts.PartVariations[i].sprite = Art("tornado piece " + i);
            parts.PartVariations[i].hitForceLimit = 2 * i;
        }
        Tornado tornado = tornadoObject.AddComponent<Tornado>();
        tornado.CarrotToCatchPrefab = carrotPrefab;
        tornado.CarrotSpeed = 20;
        // The spawn point is a child with no offset, so it sits at the tornado's own origin.
        tornado.PartsSpawnPoint = Node("Parts Spawn Point", tornadoObject.transform).transform;

        GameObject obstacles = Node("Flying Obstacles", level);
        obstacles.AddComponent<DynamicPool>().prefab = flyingObstaclePrefab;
        FlyingObstaclesDispenser dispenser = obstacles.AddComponent<FlyingObstaclesDispenser>();
        // The dispenser's variation array is fixed at two rows; fields not set keep their
        // defaults, so the crate has no breakable flag and the rock has no distance limit set.
        dispenser.ObstacleVariations = new FlyingObstaclesDispenser.Row[] { new FlyingObstaclesDispenser.Row(), new FlyingObstaclesDispenser.Row() };
        dispenser.ObstacleVariations[0].sprite = Art("rock");
        dispenser.ObstacleVariations[0].roundObject = true;
        dispenser.ObstacleVariations[0].breakable = true;
        dispenser.ObstacleVariations[0].sound = Sound("event:/FX/ObstacleHit");
        dispenser.ObstacleVariations[1].sprite = Art("crate");
        dispenser.ObstacleVariations[1].squareObject = true;
        dispenser.ObstacleVariations[1].distanceLimit = 1000;

        NPCCart(level);

        GameObject bouncer = Node("Bouncer", level);
        // At y 601 the bouncer sits one unit above the road start height, and 120 beyond the cart
        // at x 240.
        bouncer.transform.localPosition = new Vector3(360, 601, 0);
        bouncer.AddComponent<BoxCollider2D>();
        bouncer.AddComponent<SpriteRenderer>().sprite = Art("bouncer");
        bouncer.AddComponent<Bouncer>();

        // Only the WinterOne level gets snowballs; the other two episodes' levels have the same
        // hazards otherwise.
        if (episode == Enums.Episode.WinterOne)
        {
            GameObject snowballs = Node("Snowballs", level);
            snowballs.transform.localPosition = new Vector3(440, 605, 0);
            // The trigger and the ballsbreaker are on the parent, and the two balls are its
            // children at local x 0 and 3.
            snowballs.AddComponent<BoxCollider2D>().isTrigger = true;
            snowballs.AddComponent<ballsbreaker>();
            for (int i = 0; i < 2; i++)
            {
                GameObject ball = Node("Snowball", snowballs.transform);
                ball.transform.localPosition = new Vector3(3 * i, 0, 0);
                Rigidbody2D body = ball.AddComponent<Rigidbody2D>();
                // Kinematic, so each ball holds still where it is placed; the mass of 60 only
                // takes effect once its body is made dynamic.
                body.isKinematic = true;
                body.mass = 60;
                ball.AddComponent<CircleCollider2D>();
                ball.AddComponent<SpriteRenderer>().sprite = Art("snowball");
                ball.AddComponent<snowball>().snowFlakes = snowFlakesPrefab;
            }
        }

        GameObject fireObject = Node("Oilfire", level);
        fireObject.transform.localPosition = new Vector3(700, 601, 0);
        BoxCollider2D fireArea = fireObject.AddComponent<BoxCollider2D>();
        fireArea.isTrigger = true;
        // Like the tornado's, the fire's trigger starts disabled and nothing in this builder turns
        // it on.
        fireArea.enabled = false;
        GameObject flames = Node("Flames", fireObject.transform);
        // Flames and smoke get start sizes 10 and 8; the smoke is a child of the flames, so
        // deactivating the flames object also deactivates the smoke.
        flames.AddComponent<ParticleSystem>().startSize = 10;
        Node("Smoke", flames.transform).AddComponent<ParticleSystem>().startSize = 8;
        // An Animator two levels down, under a Dude node, with nothing else on either node.
        Node("Animator", Node("Dude", fireObject.transform).transform).AddComponent<Animator>();
        OilFire fire = fireObject.AddComponent<OilFire>();
        fire.flames = flames;
        // nothing in the game raises or lowers a fire's health: one that water puts out is set at 0
        fire.flameHealth = 0;
        // The water trigger sits at exactly the fire's local position and carries the tag water.
        GameObject water = Node("Water", level);
        water.tag = "water";
        water.transform.localPosition = fireObject.transform.localPosition;
        water.AddComponent<BoxCollider2D>().isTrigger = true;

        // Both debug flags are off, and the dropper gets the arse prefab and the shared oil prefab
        // as the two things it drops.
        arsedropper dropper = Node("Arse Dropper", level).AddComponent<arsedropper>();
        dropper.CAR_DEBUG = false;
        dropper.LEVEL_DEBUG = false;
        dropper.arseprefab = arsePrefab;
        dropper.oilballprefab = oil;
    }

    /// <summary>
    /// An NPC cart ahead of the start: its Base body with the AI car's scripts, two tires joined
    /// to it, a roof that breaks and the seat its NPC driver is loaded into.
    /// </summary>
    private static void NPCCart(Transform level)
    {
        GameObject cart = Node("NPC Cart", level);
        // The root holds the AiCarContainer tag and ReusableNPCCart; all the physics lives on the
        // Base child and below it.
        cart.tag = "AiCarContainer";
        cart.transform.localPosition = new Vector3(240, 610, 0);
        cart.AddComponent<ReusableNPCCart>();
        GameObject body = Node("Base", cart.transform);
        body.AddComponent<Rigidbody2D>().mass = 10;
        body.AddComponent<AiCarInfo>();
        body.AddComponent<AiCarBody>();
        body.AddComponent<AiCar>().centerOfMass = Node("Center Of Mass", body.transform).transform;
        // Both tires start tagged AiRearTire at x −1; the front one is then re-tagged AiFrontTire
        // and moved to x +1, so each ends with one tag and one side.
        foreach (string name in new string[] { "Front Tire", "Rear Tire" })
        {
            GameObject tire = Node(name, body.transform);
            tire.tag = "AiRearTire";
            tire.transform.localPosition = new Vector3(-1, -0.5f, 0);
            if (name == "Front Tire")
            {
                tire.tag = "AiFrontTire";
                tire.transform.localPosition = new Vector3(1, -0.5f, 0);
            }
            tire.AddComponent<Rigidbody2D>();
            tire.AddComponent<CircleCollider2D>();
            tire.AddComponent<SpriteRenderer>().sprite = Art("tire");
            tire.AddComponent<AiTire>();
            // The cart's tires are children of the body, not siblings as on the player's car, so
            // Joint's anchor is simply their local position, (1, −0.5) or (−1, −0.5).
            Joint(body, tire);
        }

        GameObject roof = Node("Roof", body.transform);
        roof.transform.localPosition = Vector3.up;
        roof.AddComponent<SpriteRenderer>().sprite = Art("npc roof");
        roof.AddComponent<CircleCollider2D>();
        CarPartsGraphics graphics = roof.AddComponent<CarPartsGraphics>();
        // Damage stages 75 − 25·i, i.e. 75, 50 and 25, each with the sprite named "npc roof" plus
        // that number, e.g. "npc roof 50"; PartVariations must already hold at least three slots.
        for (int i = 0; i < 3; i++)
        {
            graphics.PartVariations[i] = new CarPartsGraphics.Row();
            graphics.PartVariations[i].damage = 75 - 25 * i;
            graphics.PartVariations[i].sprite = Art("npc roof " + graphics.PartVariations[i].damage);
            graphics.PartVariations[i].colliderRadius = 0.5f;
        }
        roof.AddComponent<AiCarPartsBreaker>();
        // The seat gets the shared NPC character prefab, which is why RegisterAssets makes that
        // prefab before any level.
        Node("NPC Seat", body.transform).AddComponent<NPCCharacterLoader>().NPCCharacterPrefab = npcCharacterPrefab;
    }

    /// <summary>
    /// The level's backgrounds behind the road: the sky's gradient, a row of buildings that loops
    /// under the camera and hills that follow it at half its pace, each sprite on its layer.
    /// </summary>
    private static void Backgrounds(Transform level)
    {
        GameObject backgrounds = Node("Backgrounds", level);
        Picture("Sky", backgrounds.transform).gameObject.AddComponent<Gradient>();

        GameObject row = Node("Buildings", backgrounds.transform);
        row.AddComponent<LoopObject>();
        // Three building tiles 10 units apart, at x 0, 10 and 20, all at the road start height of
        // 600, under the node that holds the LoopObject.
        for (int i = 0; i < 3; i++)
        {
            GameObject tile = Node("Buildings " + i, row.transform);
            tile.transform.localPosition = new Vector3(10 * i, 600, 0);
            tile.AddComponent<SpriteRenderer>().sprite = Art("buildings");
            tile.GetComponent<SpriteRenderer>().sprite.size = new Vector2(10, 10);
            tile.AddComponent<SpriteLayerSetter>().SpriteLayer = Enums.SpriteLayer.StuffBehindRoad;
        }

        // The hills are a single sprite at their node's origin, on the Background layer rather
        // than the layer behind the road used by the buildings.
        GameObject hills = Node("Hills", backgrounds.transform);
        hills.AddComponent<SpriteRenderer>().sprite = Art("hills");
        hills.AddComponent<SpriteLayerSetter>().SpriteLayer = Enums.SpriteLayer.Background;
        hills.AddComponent<ParallaxObject>().MoveSpeedX = 0.5f;
    }

    /// <summary>
    /// The oil the leaking motor drops: a splash that can burn.
    /// </summary>
    private static GameObject OilPrefab()
    {
        GameObject oil = new GameObject("Oil");
        oil.AddComponent<Rigidbody2D>();
        oil.AddComponent<CircleCollider2D>();
        oil.AddComponent<SpriteRenderer>().sprite = Art("oil");
        oil.AddComponent<OilSplashAndFire>();
        // The fire and its smoke are children of the oil object, so they move with the splash.
        GameObject fire = Node("Fire", oil.transform);
        fire.AddComponent<ParticleSystem>();
        Node("Smoke", fire.transform).AddComponent<ParticleSystem>();
        return oil;
    }

    /// <summary>
    /// A car: the root tagged Car Container; the chassis tagged Player with the car's scripts, its
    /// body collider, particles, propeller spot, seat, prize magnet, vital parts, motor and wheel
    /// wells; and the two tires joined to it. The chassis sits one unit above the road on its
    /// tires (radius 0.5, 0.5 below it), the root five units above their rims, where EccuGenerator
    /// puts it at the road's start.
    /// </summary>
    private static GameObject CarPrefab(Enums.Vehicle code, GameObject propeller, GameObject tireFire, GameObject hubcap)
    {
        GameObject root = new GameObject("Car");
        root.tag = "Car Container";

        GameObject chassis = Node("Chassis", root.transform);
        chassis.tag = "Player";
        // The chassis sits at y −4 under the root and the tires at −4.5, so the joint anchors come
        // out half a unit below the chassis origin.
        chassis.transform.localPosition = new Vector3(0, -4, 0);
        Rigidbody2D body = chassis.AddComponent<Rigidbody2D>();
        // Mass 10 and linear drag 1 are set on the chassis only; the tires' bodies keep Unity's
        // defaults.
        body.mass = 10;
        body.drag = 1;

        Car car = chassis.AddComponent<Car>();
        car.CarNumber = code;
        car.propellerPrefab = propeller;
        // The engine event path is built from the enum's name, e.g. Enums.Vehicle.Fourth gives
        // "event:/Engines/Fourth".
        car.EngineSoundAsset = Sound("event:/Engines/" + code);
        car.centerOfMass = Node("Center Of Mass", chassis.transform).transform;
        chassis.AddComponent<CarInfo>();
        // The damage reducing curve is linear from (0,0) to (1,1), so it returns its input
        // unchanged within that range.
        chassis.AddComponent<CarHealth>().LevelDamageReducingCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        chassis.AddComponent<StatsCounter>();
        chassis.AddComponent<DownForce>();

        GameObject bodyCollider = Node("Body", chassis.transform);
        // A new PhysicsMaterial2D named Car Body is made for each car's body collider.
        bodyCollider.AddComponent<BoxCollider2D>().sharedMaterial = Named(new PhysicsMaterial2D(), "Car Body");
        bodyCollider.AddComponent<CarBody>().HitParticle = Node("Hit Particle", bodyCollider.transform).AddComponent<ParticleSystem>();

        GameObject particles = Node("Particles", chassis.transform);
        Node("Gravel", particles.transform).AddComponent<ParticleSystem>();
        Node("Brake Gravel", particles.transform).AddComponent<ParticleSystem>();
        Node("Boost", particles.transform).AddComponent<ParticleSystem>();
        // The Propeller node is an empty spot one unit above the chassis origin; the propeller
        // prefab itself is given to Car separately.
        Node("Propeller", chassis.transform).transform.localPosition = new Vector3(0, 1, 0);
        Node("Seat", chassis.transform).AddComponent<CharacterLoader>();

        GameObject magnet = Node("Prize Magnet", chassis.transform);
        magnet.tag = "prizeMagnetArea";
        magnet.AddComponent<CircleCollider2D>().isTrigger = true;
        magnet.AddComponent<BoosterHandler>();

        VitalPart("Hood", new Vector3(1, 0.3f, 0), chassis.transform);
        VitalPart("Roof", new Vector3(-0.2f, 0.7f, 0), chassis.transform);

        // The motor sits one unit forward of the chassis origin, at the same x as the hood; its
        // three particle systems are children, so they follow it.
        GameObject motor = Node("Motor", chassis.transform);
        motor.transform.localPosition = new Vector3(1, 0, 0);
        motor.AddComponent<CircleCollider2D>();
        motor.AddComponent<OilLeaker>();
        MotorBreaker motorBreaker = motor.AddComponent<MotorBreaker>();
        motorBreaker.OilSmokeParticle = Node("Oil Smoke", motor.transform).AddComponent<ParticleSystem>();
        motorBreaker.OilFireParticle = Node("Oil Fire", motor.transform).AddComponent<ParticleSystem>();
        motorBreaker.boomParticle = Node("Boom", motor.transform).AddComponent<ParticleSystem>();

        // One grip material per car, shared by its two tires.
        PhysicsMaterial2D grip = Named(new PhysicsMaterial2D(), "Tire");
        // The two tires differ only in name, tag and x (+1.3 and −1.3); they are children of the
        // root, not of the chassis, so they move as separate bodies held only by their joints.
        GameObject front = Tire("Front Tire", "front_tire", 1.3f, root.transform, grip, tireFire);
        GameObject rear = Tire("Rear Tire", "rear_tire", -1.3f, root.transform, grip, tireFire);
        // The joints are made after both tires exist because Joint reads each tire's position; the
        // JointBreaker keeps the two joints returned.
        JointBreaker joints = chassis.AddComponent<JointBreaker>();
        joints.FrontTireJoint = Joint(chassis, front);
        joints.RearTireJoint = Joint(chassis, rear);
        // The wheel wells come last, since they also read the tire positions.
        WheelWell("Front Wheel Well", front, chassis.transform, hubcap);
        WheelWell("Rear Wheel Well", rear, chassis.transform, hubcap);
        return root;
    }

    private static void VitalPart(string name, Vector3 position, Transform chassis)
    {
        GameObject part = Node(name, chassis);
        part.transform.localPosition = position;
        part.AddComponent<SpriteRenderer>().sprite = Art(name);
        part.AddComponent<CircleCollider2D>();

        CarPartsGraphics graphics = part.AddComponent<CarPartsGraphics>();
        // Three damage stages, 75, 50 and 25, each with a sprite named after the part and stage,
        // e.g. "Roof 50", and a collider radius of 0.5; PartVariations must already hold three
        // slots.
        int[] stages = new int[] { 75, 50, 25 };
        for (int i = 0; i < stages.Length; i++)
        {
            graphics.PartVariations[i] = new CarPartsGraphics.Row();
            graphics.PartVariations[i].sprite = Art(name + " " + stages[i]);
            graphics.PartVariations[i].damage = stages[i];
            graphics.PartVariations[i].colliderRadius = 0.5f;
        }

        BrokenPartDispenser dispenser = part.AddComponent<BrokenPartDispenser>();
        // Hit force limits 5, 15 and 30 for the three broken pieces, named e.g. "Hood piece 0" to
        // "Hood piece 2"; this array too is indexed without being allocated here.
        int[] limits = new int[] { 5, 15, 30 };
        for (int i = 0; i < limits.Length; i++)
        {
            dispenser.PartVariations[i] = new BrokenPartDispenser.Row();
            dispenser.PartVariations[i].sprite = Art(name + " piece " + i);
            dispenser.PartVariations[i].hitForceLimit = limits[i];
        }

        // Both vital parts, Hood and Roof, get this flag set.
        part.AddComponent<CarPartsBreaker>().VitalPart = true;
    }

    private static GameObject Tire(string name, string tag, float x, Transform root, PhysicsMaterial2D grip, GameObject fire)
    {
        GameObject tire = Node(name, root);
        tire.tag = tag;
        tire.transform.localPosition = new Vector3(x, -4.5f, 0);
        tire.AddComponent<Rigidbody2D>();
        tire.AddComponent<CircleCollider2D>().sharedMaterial = grip;
        tire.AddComponent<SpriteRenderer>().sprite = Art("tire");
        tire.AddComponent<Tire>().FireParticle = fire;

        TireGraphics graphics = tire.AddComponent<TireGraphics>();
        int[] stages = new int[] { 75, 50, 25 };
        for (int i = 0; i < stages.Length; i++)
        {
            graphics.WheelVariations[i] = new TireGraphics.Row();
            graphics.WheelVariations[i].sprite = Art("tire " + stages[i]);
            graphics.WheelVariations[i].damage = stages[i];
            // Each stage lowers the collider radius by 0.05 and raises the joint anchor y by 0.05,
            // so radius plus anchor stays 0.5: 0.5 + 0 at 75, 0.45 + 0.05 at 50, 0.4 + 0.1 at 25.
            graphics.WheelVariations[i].JointAnchor = new Vector2(0, 0.05f * i);
            graphics.WheelVariations[i].colliderRadius = 0.5f - 0.05f * i;
            // Only the first stage, damage 75, has releaseHubcap set.
            graphics.WheelVariations[i].releaseHubcap = i == 0;
        }
        return tire;
    }

    private static WheelJoint2D Joint(GameObject chassis, GameObject tire)
    {
        // The joint goes on the chassis with the tire as its connected body, and its anchor is the
        // tire's position converted into chassis space: for the player's front tire at (1.3, −4.5)
        // and the chassis at (0, −4), both under the root, the anchor is (1.3, −0.5). Both
        // transforms must already be placed when this runs.
        WheelJoint2D joint = chassis.AddComponent<WheelJoint2D>();
        joint.connectedBody = tire.GetComponent<Rigidbody2D>();
        joint.anchor = chassis.transform.InverseTransformPoint(tire.transform.position);
        return joint;
    }

    /// <summary>
    /// Where the tire strikes the chassis when the suspension bottoms out on a hard landing.
    /// </summary>
    private static void WheelWell(string name, GameObject tire, Transform chassis, GameObject hubcap)
    {
        GameObject well = Node(name, chassis);
        // Half a unit above the tire centre in chassis space: the front well lands at (1.3, −0.5)
        // + (0, 0.5) = (1.3, 0), level with the chassis origin and at the top edge of a radius 0.5
        // tire.
        well.transform.localPosition = chassis.InverseTransformPoint(tire.transform.position) + new Vector3(0, 0.5f, 0);
        well.AddComponent<CircleCollider2D>();
        TireBreaker breaker = well.AddComponent<TireBreaker>();
        breaker.tire = tire;
        breaker.hubcapPrefab = hubcap;
    }

    /// <summary>
    /// A packet's content card, the one GameEvents.OnPacketButtonClick puts on the packets spot.
    /// </summary>
    private static RectTransform PacketContentPrefab()
    {
        // Each PacketContent field gets its own child node named after it; the images take sprites
        // of the same name, and the texts start empty except the Level label.
        RectTransform card = Ui("Packet Content", null);
        card.gameObject.AddComponent<Animator>();
        PacketContent content = card.gameObject.AddComponent<PacketContent>();
        content.icon = Picture("Icon", card);
        content.iconUnlocked = Picture("Icon Unlocked", card);
        content.lockIcon = Picture("Lock Icon", card);
        content.progressBar = Bar("Progress Bar", card);
        content.progressBarAdd = Bar("Progress Bar Add", card);
        content.headerText = Label("Header Text", card, string.Empty);
        content.levelText = Label("Level Text", card, "Level");
        content.levelCountText = Label("Level Count Text", card, string.Empty);
        content.progressBarText = Label("Progress Bar Text", card, string.Empty);
        content.upgradeText = Label("Upgrade Text", card, string.Empty);
        return card;
    }

    /// <summary>
    /// The icon UIManagerGame.addNewBooster puts on the boosters panel.
    /// </summary>
    private static RectTransform BoosterIconPrefab()
    {
        RectTransform icon = Ui("Booster Icon", null);
        icon.gameObject.AddComponent<Animator>();
        // Unlike the content card, the booster icon keeps its Image in no field; it exists only as
        // the child named Icon.
        Picture("Icon", icon);
        return icon;
    }

    #endregion

    #region Scene 0

    /// <summary>
    /// Scene 0. The order of creation is the order of Awake: the animation manager first (GameInit's
    /// Awake plays the intro on it), then GameInit (its Awake loads the progression the select
    /// buttons and the level panel read in theirs).
    /// </summary>
    private static void BuildScene()
    {
        new GameObject("Animation Manager").AddComponent<AnimationManager>();
        // GameInit receives the registered manager prefab itself; this builder creates no instance
        // of it.
        new GameObject("Game Init").AddComponent<GameInit>().GameManagerGO = gameManagerPrefab;

        GameObject mainCamera = new GameObject("Main Camera");
        // The MainCamera tag is what Unity's Camera.main searches for.
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<SmoothCamera2D>().CameraSpot = cameraSpotPrefab;

        // GameEvents, UIManagerGame, the ad component, PHPManager and ErrorManager share one
        // object named Game Events, so buttons below target components on that one node.
        GameObject managers = new GameObject("Game Events");
        GameEvents events = managers.AddComponent<GameEvents>();
        UIManagerGame ui = managers.AddComponent<UIManagerGame>();
        BellariaChartBoost ads = managers.AddComponent<BellariaChartBoost>();
        managers.AddComponent<PHPManager>();
        managers.AddComponent<ErrorManager>();

        // Built before the menus, so by the creation-order rule its Awake also runs before theirs.
        PlayerCharacter();

        GameObject menus = new GameObject("Menus");
        // Every menu panel hangs under one UI node named Animator, which carries the menu's
        // Animator, inside the Menus root.
        RectTransform menu = Ui("Animator", menus.transform);
        menu.gameObject.AddComponent<Animator>();

        // main menu
        RectTransform main = Panel("Main Menu", menu, "Intro", "BackToStart");
        // Tap wires the click to the named method on the given component as a persistent listener,
        // the way an inspector entry would.
        ui.playButton = Tap("Play Button", main, events, "PlayButtonClick");
        Tap("Settings Button", main, events, "OnMenuButtonClick");
        Tap("Player Button", main, events, "OnPlayerButtonClick");
        ui.packetsButton = Tap("Packets Button", main, events, "OnPacketsButtonClick");
        ui.clockText = Label("Clock Text", main, string.Empty);
        ui.totalPacks = Label("Total Packs Text", main, string.Empty);
        Tap("Ad Button", main, ads, "ShowVideoAd");
        RectTransform levelPanel = Ui("Level Panel", main);
        levelPanel.gameObject.AddComponent<LevelPanel>().LevelText = Label("Level Text", levelPanel, "1");

        // Episodes get three partitions after the random one and vehicles four; these counts must
        // match the enum values SelectMenu casts from.
        ui.episodesPanel = SelectMenu("Episodes Panel", main, true, 3);
        ui.vehiclesPanel = SelectMenu("Vehicles Panel", main, false, 4);
        HallOfFame(main);

        // pause, game over and results: tapping to continue brings the results in, from which
        // restart plays again (in Menu state, so the new scene turns the menus off) and exit goes home
        RectTransform pause = Panel("Pause Panel", menu, "Pause");
        Tap("Resume Button", pause, events, "OnResumeButtonClick");
        Tap("Home Button", pause, events, "OnHomeButtonClick");
        // The game over panel is created inline; only its tap-to-continue button is wired, to
        // GameEvents.
        Tap("Tap To Continue Button", Panel("Game Over Panel", menu, "Gameover"), events, "OnTapToContinueButtonClick");
        ui.resultPanel = ResultPanel(menu);
        // Persistent listeners run in the order they are added, so restart calls
        // OnRestartButtonClick, then OnExitButtonClick, then PlayButtonClick.
        Button restart = Tap("Restart Button", ui.resultPanel.transform, events, "OnRestartButtonClick");
        restart.onClick.AddPersistentListener(events, "OnExitButtonClick");
        restart.onClick.AddPersistentListener(events, "PlayButtonClick");
        // Exit calls OnExitButtonClick and then OnHomeButtonClick.
        Button exit = Tap("Exit Button", ui.resultPanel.transform, events, "OnExitButtonClick");
        exit.onClick.AddPersistentListener(events, "OnHomeButtonClick");
        ui.VHSNoise = Ui("VHS Noise", menu).gameObject;
        // The VHS noise overlay starts inactive.
        ui.VHSNoise.SetActive(false);

        // packets
        RectTransform packets = Panel("Packets Panel", menu, "Packets");
        // The packet button is a Button wired to its own PacketButton.OpenPacket and also the
        // object UIManagerGame keeps as packetButton; it starts inactive.
        RectTransform packetButton = Ui("Packet Button", packets);
        packetButton.gameObject.AddComponent<Animator>();
        PacketButton packet = packetButton.gameObject.AddComponent<PacketButton>();
        packet.packetsCountText = Label("Packets Count Text", packetButton, "5");
        Tap(packetButton.gameObject, packet, "OpenPacket");
        ui.packetButton = packetButton.gameObject;
        ui.packetButton.SetActive(false);
        ui.packetsSpot = Ui("Packets Spot", packets);
        ui.packetContentPrefab = packetContentPrefab;
        // Closing calls GameEvents first and then PacketButton.ResetPacket on the same click.
        Button close = Tap("Packets Close Button", packets, events, "OnPacketsCloseButtonClick");
        close.onClick.AddPersistentListener(packet, "ResetPacket");

        // The in-app notification and the settings panel both hang under the main menu and both
        // end up inactive.
        ui.IANotification = Notification(main);
        Settings(main, ui, events);

        // the game's HUD, there while loading and once the menus are off
        RectTransform hud = Panel("HUD", null, "Loading", "Off");
        Tap("Pause Button", hud, events, "OnPauseButtonClick");
        ui.healthText = Label("Health Text", hud, "100");
        ui.hitForceText = Label("Hit Force Text", hud, string.Empty);
        Label("Trip Meter", hud, "0").gameObject.AddComponent<MeterTrip>();
        RectTransform skijump = Ui("Skijump Meter", hud);
        skijump.gameObject.AddComponent<Animator>();
        SkijumpMeter jumpMeter = skijump.gameObject.AddComponent<SkijumpMeter>();
        jumpMeter.currentScore = Label("Jump Text", skijump, "0");
        jumpMeter.bestScore = Label("Best Jump Text", skijump, string.Empty);
        ui.boostersPanel = Ui("Boosters Panel", hud);
        // The boosters panel is 120 by 20, and UIManagerGame receives the booster icon prefab to
        // fill it.
        ui.boostersPanel.sizeDelta = new Vector2(120, 20);
        ui.boosterPrefab = boosterIconPrefab;
        // The braking button gets a Button but no Image or click listener; TouchInput sits on the
        // same node with its BRAKE label.
        RectTransform braking = Ui("Braking Button", hud);
        braking.gameObject.AddComponent<Button>();
        braking.gameObject.AddComponent<TouchInput>().BreakingText = Label("Braking Text", braking, "BRAKE");

        // The health and feedbacks panels are roots of their own too, each nesting Animator nodes
        // one or two levels down, e.g. Feedbacks Panel/Right/Animator/Flipbonus Feedback/Content.
        Ui("HitForce Animation", Ui("Health Panel", null)).gameObject.AddComponent<Animator>();
        RectTransform feedbacks = Ui("Feedbacks Panel", null);
        RectTransform left = Ui("Animator", Ui("Left", feedbacks));
        left.gameObject.AddComponent<Animator>();
        Label("Giftbox Count Text", Ui("Giftbox Feedback", left), "0");
        Ui("Animator", Ui("Center", feedbacks)).gameObject.AddComponent<Animator>();
        RectTransform right = Ui("Animator", Ui("Right", feedbacks));
        right.gameObject.AddComponent<Animator>();
        Label("Flipbonus Count Text", Ui("Content", Ui("Flipbonus Feedback", right)), string.Empty);

        // Two FPS displays, each a GUIText with its own counter script, under a GUI root that
        // ScreenParts later adds a debug display to.
        GameObject gui = new GameObject("GUI");
        GameObject fps = Node("FPS", gui.transform);
        fps.AddComponent<GUIText>();
        fps.AddComponent<HUDFPS>();
        GameObject fps2 = Node("FPS2", gui.transform);
        fps2.AddComponent<GUIText>();
        fps2.AddComponent<HUDFPS2>();
        new GameObject("Dialog Text").AddComponent<TextMesh>();
        // Boxes and the screen parts come last; ScreenParts finds the Skijump Meter's Jump Text by
        // path, so the HUD must already be built.
        Boxes();
        ScreenParts(menu, hud, gui.transform, mainCamera.transform);
    }

    /// <summary>
    /// The small screen parts: a pulsing hilight with its text and particles that run while the
    /// game is paused on the menu; the jump score's grow effect and the tutorial cards on the HUD;
    /// the notification box before the camera; the debug line among the GUI displays.
    /// </summary>
    private static void ScreenParts(RectTransform menu, RectTransform hud, Transform gui, Transform mainCamera)
    {
        Hilight hilight = Ui("Hilight", menu).gameObject.AddComponent<Hilight>();
        hilight.MinSize = 0.5f;
        hilight.MaxSize = 1f;
        GameObject hilightText = Node("Text", hilight.transform);
        hilightText.AddComponent<TextMesh>().text = "NEW!";
        hilightText.AddComponent<MeshRenderer>();
        Node("Menu Particles", menu).AddComponent<ParticleSystem>().gameObject.AddComponent<ParticaleAnimator>();

        // FindChild uses the path Skijump Meter/Jump Text, so it depends on the node names given
        // in BuildScene; renaming either node would leave the lookup null.
        hud.FindChild("Skijump Meter/Jump Text").gameObject.AddComponent<ScoreEffect>();
        RectTransform tutorial = Ui("Tutorials", hud);
        Tutorials tutorials = tutorial.gameObject.AddComponent<Tutorials>();
        tutorials.spot = Ui("Spot", tutorial);
        // The first eight cards are copied into tutorials and card 8, the Easter Egg, becomes the
        // only easter egg; both arrays point at the same registered prefabs.
        tutorials.tutorials = new GameObject[8];
        System.Array.Copy(tutorialPrefabs, tutorials.tutorials, 8);
        tutorials.easterEggs = new GameObject[] { tutorialPrefabs[8] };
        Node("Animator", tutorial).AddComponent<Animator>();

        // A child of the main camera, so the notification box moves with the view; it starts
        // inactive.
        GameObject box = Node("Notification Box", mainCamera);
        NotificationBox notification = box.AddComponent<NotificationBox>();
        notification.Header = Node("Header", box.transform).AddComponent<TextMesh>();
        notification.Description = Node("Description", box.transform).AddComponent<TextMesh>();
        box.SetActive(false);

        GameObject debug = Node("DEBUG", gui);
        debug.AddComponent<GUIText>();
        debug.AddComponent<HUDDEBUG>();
    }

    /// <summary>
    /// The driver: the animator the animation manager drives, the sprites the character settings
    /// dress, and the small camera that shows the driver in a corner (and large in the Character tab).
    /// </summary>
    private static void PlayerCharacter()
    {
        GameObject character = new GameObject("Player Character");
        GameObject animator = Node("Animator", character.transform);
        animator.AddComponent<Animator>();
        GameObject head = Node("Head", character.transform);
        head.AddComponent<CircleCollider2D>();
        HeadCollision headCollision = head.AddComponent<HeadCollision>();
        // hitParticle is the Head Hit node, a child of the head, and the particle system is added
        // to that node.
        headCollision.hitParticle = Node("Head Hit", head.transform);
        headCollision.hitParticle.AddComponent<ParticleSystem>();
        headCollision.hitParticle.AddComponent<Renderer>();

        GameObject cameraObject = Node("Character Camera", character.transform);
        // CharacterSettings sits on the camera node, while the sprite nodes it is given are
        // children of the Animator node, so the animator moves them.
        CharacterSettings settings = cameraObject.AddComponent<CharacterSettings>();
        settings.camera = cameraObject.AddComponent<Camera>();
        settings.body = Sprite("Body", animator.transform);
        settings.handBack = Sprite("Hand Back", animator.transform);
        settings.handFront = Sprite("Hand Front", animator.transform);
        settings.legBack = Sprite("Leg Back", animator.transform);
        settings.legFront = Sprite("Leg Front", animator.transform);
        settings.hair = Sprite("Hair", animator.transform);
        settings.clothes = Sprite("Clothes", animator.transform);
        settings.gloveBack = Sprite("Glove Back", animator.transform);
        settings.gloveFront = Sprite("Glove Front", animator.transform);
        settings.shoeBack = Sprite("Shoe Back", animator.transform);
        settings.shoeFront = Sprite("Shoe Front", animator.transform);
        settings.hat = Sprite("Hat", animator.transform);
        settings.faceDecorations = Sprite("Face Decorations", animator.transform);

        // Each list holds three sprites numbered 0 to 2, e.g. "hair 0", "hair 1" and "hair 2".
        settings.FaceSprites = Arts("face", 3);
        settings.DecorationSprites = Arts("face decoration", 3);
        settings.HairSprites = Arts("hair", 3);
        settings.HatSprites = Arts("hat", 3);
        settings.BodySprites = Arts("body", 3);
        settings.HandSprites = Arts("hand", 3);
        settings.LegSprites = Arts("leg", 3);
        settings.ClothesSprites = Arts("clothes", 3);
        settings.GlovesSprites = Arts("gloves", 3);
        settings.ShoeSprites = Arts("shoe", 3);
    }

    /// <summary>
    /// An NPC driver, dressed at random by its NPCCharacterSettings.
    /// </summary>
    private static GameObject NPCCharacterPrefab()
    {
        GameObject npc = new GameObject("NPC Character");
        NPCCharacterSettings settings = npc.AddComponent<NPCCharacterSettings>();
        // The same sprite node names as the player's, but directly under the NPC root with no
        // animator node between; its lists use npc-prefixed sprite names.
        settings.body = Sprite("Body", npc.transform);
        settings.handBack = Sprite("Hand Back", npc.transform);
        settings.handFront = Sprite("Hand Front", npc.transform);
        settings.legBack = Sprite("Leg Back", npc.transform);
        settings.legFront = Sprite("Leg Front", npc.transform);
        settings.hair = Sprite("Hair", npc.transform);
        settings.clothes = Sprite("Clothes", npc.transform);
        settings.gloveBack = Sprite("Glove Back", npc.transform);
        settings.gloveFront = Sprite("Glove Front", npc.transform);
        settings.shoeBack = Sprite("Shoe Back", npc.transform);
        settings.shoeFront = Sprite("Shoe Front", npc.transform);
        settings.hat = Sprite("Hat", npc.transform);
        settings.faceDecorations = Sprite("Face Decorations", npc.transform);

        settings.DecorationSprites = Arts("npc face decoration", 3);
        settings.HairSprites = Arts("npc hair", 3);
        settings.HatSprites = Arts("npc hat", 3);
        settings.BodySprites = Arts("npc body", 3);
        settings.HandSprites = Arts("npc hand", 3);
        settings.LegSprites = Arts("npc leg", 3);
        settings.ClothesSprites = Arts("npc clothes", 3);
        settings.GlovesSprites = Arts("npc gloves", 3);
        settings.ShoeSprites = Arts("npc shoe", 3);
        return npc;
    }

    /// <summary>
    /// An episode or vehicle swipe menu: a vertical ScrollRect whose content holds the partitions
    /// 100 units apart downward, the random pick first, then one select button for each episode
    /// or vehicle; the center marker is where the selected partition sits. The panel is scaled into
    /// world units as a canvas scales its UI: the menu wraps a partition once it is more than 6 world
    /// units (here 270 units) from the center, past half the ring, so a wrapped one stays put.
    /// </summary>
    private static GameObject SelectMenu(string name, RectTransform menu, bool episodes, int count)
    {
        RectTransform panel = Ui(name, menu);
        // 6 / 270 ≈ 0.0222: 270 local units become 6 world units, so partitions 100 apart end up
        // about 2.22 world units apart.
        panel.localScale = Vector3.one * (6f / 270f);
        ScrollRect scroll = panel.gameObject.AddComponent<ScrollRect>();
        scroll.horizontal = false;
        scroll.vertical = true;
        scroll.content = Ui("Content", panel);

        SwipeScrollSnapMenu swipe = panel.gameObject.AddComponent<SwipeScrollSnapMenu>();
        swipe.listOfEpisodes = episodes;
        swipe.content = scroll.content;
        swipe.center = Ui("Center", panel);
        // One slot more than count: slot 0 is the random pick and slots 1 to count the buttons.
        swipe.partitions = new RectTransform[count + 1];

        // The random partition keeps the default anchored position (0, 0) at the top, while button
        // i sits at −100·i, e.g. the fourth vehicle at −400.
        swipe.partitions[0] = Ui("Random", scroll.content);
        swipe.partitions[0].gameObject.AddComponent<Button>();
        for (int i = 1; i <= count; i++)
        {
            // Partition i is named after enum value i − 1, so the enum values must run 0 to count
            // − 1 in order; the name also picks the sprites, e.g. "CityOne enabled".
            RectTransform button = Ui(episodes ? ((Enums.Episode)(i - 1)).ToString() : ((Enums.Vehicle)(i - 1)).ToString(), scroll.content);
            button.anchoredPosition = new Vector2(0, -100 * i);
            button.gameObject.AddComponent<Button>();
            Picture("Image", button);
            Picture("Lock Icon", button);
            Bar("Progress Bar", button);
            Bar("Progress Bar Add", button);
            Label("Progress Bar Text", button, string.Empty);
            Label("Level Count Text", button, string.Empty);

            // select holds whichever subclass was added, so the shared sprite fields are set once
            // below.
            SelectButton select;
            if (episodes)
            {
                EpisodeButton episode = button.gameObject.AddComponent<EpisodeButton>();
                episode.EpisodeCode = (Enums.Episode)(i - 1);
                select = episode;
            }
            else
            {
                VehicleButton vehicle = button.gameObject.AddComponent<VehicleButton>();
                vehicle.VehicleCode = (Enums.Vehicle)(i - 1);
                select = vehicle;
                // Only vehicle buttons get a name label; its Translatable key is picked from four
                // vehicle keys by i − 1, so at most four vehicles can be listed this way.
                Text label = Label("Name Text", button, string.Empty);
                label.gameObject.AddComponent<TextMesh>();
                label.gameObject.AddComponent<Translatable>().Key = new string[] { Constants.VEHICLE_FIRST_LANGUAGE_KEY, Constants.VEHICLE_SECOND_LANGUAGE_KEY, Constants.VEHICLE_THIRD_LANGUAGE_KEY, Constants.VEHICLE_FOURTH_LANGUAGE_KEY }[i - 1];
            }
            select.enabledSprite = Art(button.name + " enabled");
            select.disabledSprite = Art(button.name + " disabled");
            swipe.partitions[i] = button;
        }
        return panel.gameObject;
    }

    /// <summary>
    /// The hall of fame: a row for each of the ten the highscore service lists at most.
    /// </summary>
    private static void HallOfFame(RectTransform menu)
    {
        RectTransform panel = Ui("Hall Of Fame", menu);
        HallOfFamePanel hallOfFame = panel.gameObject.AddComponent<HallOfFamePanel>();
        // Ten rows named Row 1 to Row 10, each with its background Image disabled.
        hallOfFame.Rankings = new HallOfFameItem[10];
        for (int i = 0; i < hallOfFame.Rankings.Length; i++)
        {
            RectTransform row = Ui("Row " + (i + 1), panel);
            row.gameObject.AddComponent<Image>().enabled = false;
            Label("Rank Text", row, string.Empty);
            Label("Score Text", row, string.Empty);
            Label("Name Text", row, string.Empty);
            // The HallOfFameItem is added after its labels, on the row node itself.
            hallOfFame.Rankings[i] = row.gameObject.AddComponent<HallOfFameItem>();
        }
    }

    private static GameObject ResultPanel(RectTransform menu)
    {
        // Brought in by the Results trigger; its labels and bars are created but kept in no field
        // here.
        RectTransform panel = Panel("Result Panel", menu, "Results");
        Label("Header Text", panel, string.Empty);
        Label("Last Score Count", panel, "0");
        Label("Best Score Count", panel, "0");
        Label("Best Score Text", panel, "best score");
        Label("Progress Bar Text", panel, string.Empty);
        Label("Level Count Text", panel, string.Empty);
        Bar("Progress Bar", panel);
        Bar("Progress Bar Add", panel);
        // Two bonus entries, each with a label named Count.
        RectTransform bonuses = Ui("Bonus Spot", panel);
        Label("Count", Ui("Flipbonus", bonuses), string.Empty);
        Label("Count", Ui("Tripbonus", bonuses), string.Empty);
        return panel.gameObject;
    }

    private static GameObject Notification(RectTransform menu)
    {
        RectTransform panel = Ui("In App Notification", menu);
        InAppNotification notification = panel.gameObject.AddComponent<InAppNotification>();
        notification.megamanParticles = Ui("Megaman Particles", panel).gameObject;
        notification.megamanParticles.SetActive(false);
        notification.descriptionText = Label("Description Text", panel, string.Empty);
        notification.itemSpot = Ui("Item Spot", panel);
        // Four item slots that all point at the same reward item prefab.
        notification.items = new RectTransform[] { rewardItemPrefab, rewardItemPrefab, rewardItemPrefab, rewardItemPrefab };
        // The exit button gets no persistent listener; its runtime listener only hides the
        // notification panel.
        notification.ExitButton = Tap("Notification Exit Button", panel, null, null);
        notification.ExitButton.onClick.AddListener(delegate { panel.gameObject.SetActive(false); });
        panel.gameObject.SetActive(false);
        return panel.gameObject;
    }

    /// <summary>
    /// The settings panel: its tab buttons and the six tabs (Store, Character, Settings, Stats,
    /// Help, Credits), and the Play Games panel the Stats tab opens in it.
    /// </summary>
    private static void Settings(RectTransform menu, UIManagerGame ui, GameEvents events)
    {
        RectTransform panel = Ui("Settings Panel", menu);
        ui.settingsPanel = panel.gameObject;
        // The tab order fixes the indices used below: 1 Character, 2 Settings, 3 Stats, 4 Help;
        // Store and Credits receive no contents here.
        string[] names = new string[] { "Store", "Character", "Settings", "Stats", "Help", "Credits" };
        ui.tabs = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            ui.tabs[i] = Ui(names[i], panel).gameObject;
            ui.tabs[i].SetActive(false);
        }
        // Seven tab buttons for six tabs: the extra Exit button also calls SelectTab, passing
        // "Exit".
        foreach (string name in new string[] { "Store", "Character", "Settings", "Stats", "Help", "Credits", "Exit" })
        {
            // Copying the loop name into a local gives each delegate its own captured string.
            string tab = name;
            Tap(tab + " Tab Button", panel, null, null).onClick.AddListener(delegate { ui.SelectTab(tab); });
        }

        // Character
        Transform character = ui.tabs[1].transform;
        RectTransform nameSpot = Ui("Player Name", character);
        PlayerName playerName = nameSpot.gameObject.AddComponent<PlayerName>();
        // The name input, save button and cancel button share the Player Name node; only Save is
        // wired, to PlayerName.OnChangeNameButtonClick.
        playerName.NameInputField = Ui("Name Input", nameSpot).gameObject.AddComponent<InputField>();
        playerName.SaveButton = Tap("Save Name Button", nameSpot, playerName, "OnChangeNameButtonClick").GetComponent<RectTransform>();
        playerName.CancelButton = Ui("Cancel Name Button", nameSpot);
        ui.RandomizerSwitch = Switch("Randomizer Switch", character, events, "OnRandomizerSwitchClick");
        // Next and previous buttons for five parts, each passing its part's name to GameEvents.
        foreach (string name in new string[] { "Body", "Face", "Hair", "Clothes", "Hat" })
        {
            string part = name;
            Tap(part + " Next Button", character, null, null).onClick.AddListener(delegate { events.OnCharacterNextButtonClick(part); });
            Tap(part + " Prev Button", character, null, null).onClick.AddListener(delegate { events.OnCharacterPrevButtonClick(part); });
        }

        // Settings
        ui.SFXSwitch = Switch("SFX Switch", ui.tabs[2].transform, events, "OnSFXButtonClick");
        ui.MusicSwitch = Switch("Music Switch", ui.tabs[2].transform, events, "OnMusicButtonClick");
        Label("Version Text", ui.tabs[2].transform, string.Empty).gameObject.AddComponent<VersionNumber>();

        // Stats
        StatsPanel stats = ui.tabs[3].AddComponent<StatsPanel>();
        stats.DistanceDrivenText = Label("Distance Driven Text", ui.tabs[3].transform, string.Empty);
        stats.DistanceJumpedText = Label("Distance Jumped Text", ui.tabs[3].transform, string.Empty);
        stats.FlipsText = Label("Flips Text", ui.tabs[3].transform, string.Empty);
        stats.OpenedBoxesText = Label("Opened Boxes Text", ui.tabs[3].transform, string.Empty);
        stats.LongestJumpText = Label("Longest Jump Text", ui.tabs[3].transform, string.Empty);
        stats.TotalPlayTimeText = Label("Total Play Time Text", ui.tabs[3].transform, string.Empty);

        // The Play Games panel lives inside the Stats tab and starts inactive.
        RectTransform playGames = Ui("Play Games Panel", ui.tabs[3].transform);
        PlayGamePanel playGamePanel = playGames.gameObject.AddComponent<PlayGamePanel>();
        playGamePanel.achievementsButton = Tap("Achievements Button", playGames, events, "OnGPGSAchievementsButtonClick");
        playGamePanel.leaderboardsButton = Tap("Leaderboards Button", playGames, events, "OnGPGSLeaderboardButtonClick");
        playGamePanel.switchOn = Picture("Switch On", playGames).GetComponent<RectTransform>();
        ui.GooglePlayGameServicesPanel = playGames.gameObject;
        playGames.gameObject.SetActive(false);

        // Help
        Transform help = ui.tabs[4].transform;
        // Three help pages; the next button passes +1 and the previous button −1 to
        // OnHelpChangePageButtonClick.
        ui.helpPages = new RectTransform[3];
        for (int i = 0; i < ui.helpPages.Length; i++)
        {
            ui.helpPages[i] = Ui("Help Page " + (i + 1), help);
        }
        ui.helpPageNumberText = Label("Help Page Number Text", help, string.Empty);
        Tap("Help Next Button", help, null, null).onClick.AddListener(delegate { events.OnHelpChangePageButtonClick(1); });
        Tap("Help Prev Button", help, null, null).onClick.AddListener(delegate { events.OnHelpChangePageButtonClick(-1); });

        // The whole settings panel is deactivated only after all its tabs have been filled.
        panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// An on/off switch: a button with its Switch On image.
    /// </summary>
    private static RectTransform Switch(string name, Transform parent, Component target, string method)
    {
        // Tap adds the Button and its Image; the Switch On picture is a child of that node.
        RectTransform sw = Tap(name, parent, target, method).GetComponent<RectTransform>();
        Picture("Switch On", sw);
        return sw;
    }

    #endregion

    #region Helpers

    private static GameObject Node(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the new object at the scene root.
        if (parent != null)
        {
            // With worldPositionStays false the object keeps its local values, so it starts at the
            // parent's origin and any localPosition set afterwards is relative to the parent.
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    private static RectTransform Ui(string name, Transform parent)
    {
        // Every UI helper below builds on this node with its RectTransform.
        return Node(name, parent).AddComponent<RectTransform>();
    }

    /// <summary>
    /// A screen's panel, which the menu animator's triggers bring in.
    /// </summary>
    private static RectTransform Panel(string name, Transform parent, params string[] triggers)
    {
        RectTransform panel = Ui(name, parent);
        foreach (string trigger in triggers)
        {
            // Indexer assignment, so a trigger already in Screens is overwritten and the panel
            // made last for it wins; a rebuild of scene 0 replaces every entry this way.
            Screens[trigger] = panel;
        }
        return panel;
    }

    private static Text Label(string name, Transform parent, string text)
    {
        Text label = Ui(name, parent).gameObject.AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image Picture(string name, Transform parent)
    {
        Image image = Ui(name, parent).gameObject.AddComponent<Image>();
        // The sprite is named after the node, e.g. Picture("Lock Icon", ...) gets a sprite named
        // Lock Icon.
        image.sprite = Art(name);
        return image;
    }

    private static RectTransform Bar(string name, Transform parent)
    {
        RectTransform bar = Picture(name, parent).GetComponent<RectTransform>();
        // Size delta (0, 6): no extra width beyond the anchors and six units tall.
        bar.sizeDelta = new Vector2(0, 6);
        return bar;
    }

    private static Transform Sprite(string name, Transform parent)
    {
        GameObject go = Node(name, parent);
        // A bare SpriteRenderer with no sprite assigned here.
        go.AddComponent<SpriteRenderer>();
        return go.transform;
    }

    /// <summary>
    /// A button whose click calls method on target, as the inspector wires it (none when target is null).
    /// </summary>
    private static Button Tap(string name, Transform parent, Component target, string method)
    {
        // Makes the node and defers to the overload that wires an existing GameObject.
        return Tap(Ui(name, parent).gameObject, target, method);
    }

    private static Button Tap(GameObject go, Component target, string method)
    {
        Button button = go.AddComponent<Button>();
        // Every tapped button also gets an Image, unlike nodes given a Button directly elsewhere.
        go.AddComponent<Image>();
        if (target != null)
        {
            // Stored with onClick like an inspector entry; callers passing null add runtime
            // listeners with AddListener instead.
            button.onClick.AddPersistentListener(target, method);
        }
        return button;
    }

    private static Sprite Art(string name)
    {
        // Each call makes a new Sprite named after its argument, so two calls with one name give
        // two distinct objects.
        return Named(new Sprite(), name);
    }

    private static Sprite[] Arts(string name, int count)
    {
        // count sprites named with a space and an index, e.g. Arts("hat", 3) gives "hat 0", "hat
        // 1" and "hat 2".
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = Art(name + " " + i);
        }
        return sprites;
    }

    private static FMODAsset Sound(string path)
    {
        // CreateInstance is required because FMODAsset is a ScriptableObject; both path and name
        // get the event path.
        FMODAsset asset = ScriptableObject.CreateInstance<FMODAsset>();
        asset.path = path;
        asset.name = path;
        return asset;
    }

    private static T Named<T>(T asset, string name) where T : Object
    {
        // Sets the Unity object name and returns the same object, so creation and naming fit in
        // one expression.
        asset.name = name;
        return asset;
    }

    #endregion
}
