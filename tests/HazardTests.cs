using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The hazards the host's levels don't hold: each test adds one to the running game as a level
/// would, with the components and fields its code needs.
/// </summary>
public class HazardTests : GameSession
{
    public HazardTests()
    {
        Program.Command("episode 1");
        Program.Command("vehicle 1");
        Program.Command("play");
        Program.Command("wait 5");
    }

    static Vector3 CarAt(float dx, float dy)
    {
        return Car.instance.transform.position + new Vector3(dx, dy, 0);
    }

    static Collider2D Body
    {
        get { return Car.instance.transform.FindChild("Body").GetComponent<Collider2D>(); }
    }

    static GameObject Road()
    {
        Vector3 p = Car.instance.transform.position;
        return Physics2D.RaycastAll(new Vector2(p.x, p.y + 1000), Vector2.down).First(h => h.collider.CompareTag("terrain")).collider.gameObject;
    }

    static GameObject Node(string name, Transform parent, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    static float Vital(string name)
    {
        return Car.instance.transform.FindChild(name).GetComponent<CarPartsBreaker>().Health;
    }

    [Fact]
    public void TornadoChasesThroughItsCarrotAndHurtsTheCarItOverlaps()
    {
        Tornado tornado = null;
        Host.Build(delegate
        {
            GameObject carrot = Host.Asset(null, new GameObject("Carrot To Catch"));
            carrot.AddComponent<CarrotToCatch>();
            GameObject go = Node("Tornado", null, CarAt(-40, 10));
            CircleCollider2D area = go.AddComponent<CircleCollider2D>();
            area.isTrigger = true;
            area.enabled = false;
            BrokenPartDispenser parts = go.AddComponent<BrokenPartDispenser>();
            for (int i = 0; i < 3; i++)
            {
                parts.PartVariations[i] = new BrokenPartDispenser.Row();
                parts.PartVariations[i].hitForceLimit = 2 * i;
            }
            tornado = go.AddComponent<Tornado>();
            tornado.CarrotToCatchPrefab = carrot;
            tornado.CarrotSpeed = 20;
            tornado.PartsSpawnPoint = go.transform;
        });
        Program.Command("wait 5");
        Assert.True(tornado.GetComponent<Collider2D>().enabled);
        CarrotToCatch target = Object.FindObjectOfType<CarrotToCatch>();
        Assert.True(target.moveCarrot);
        Assert.True(target.transform.position.y > 500);
        Assert.True(target.Speed > tornado.CarrotSpeed);
        Assert.True(Vector3.Distance(tornado.transform.position, target.transform.position) < 15);

        tornado.SendMessage("OnTriggerStay2D", Body);
        Program.Command("wait 0.1");
        Assert.True(Vital("Hood") < 100);
        Assert.NotNull(GameObject.Find("FlyingCarPartsPool").GetComponentInChildren<SpriteRenderer>());
        Assert.True(Car.instance.transform.FindChild("Front Wheel Well").GetComponent<TireBreaker>().Health < 100);
    }

    [Fact]
    public void FlyingObstaclesComeFromThePoolByDistanceAndBreakOnTheCar()
    {
        FlyingObstaclesDispenser dispenser = null;
        FMODAsset bang = ScriptableObject.CreateInstance<FMODAsset>();
        bang.path = "event:/FX/Bang";
        Host.Build(delegate
        {
            GameObject obstacle = Host.Asset(null, new GameObject("Flying Obstacle"));
            obstacle.AddComponent<Rigidbody2D>();
            obstacle.AddComponent<FlyingObstacle>();
            Node("Sprite", obstacle.transform, Vector3.zero).AddComponent<SpriteRenderer>();

            GameObject go = Node("Flying Obstacles", null, Vector3.zero);
            go.AddComponent<DynamicPool>().prefab = obstacle;
            dispenser = go.AddComponent<FlyingObstaclesDispenser>();
            FlyingObstaclesDispenser.Row near = new FlyingObstaclesDispenser.Row();
            near.sprite = new Sprite();
            near.sprite.name = "rock";
            near.roundObject = true;
            near.breakable = true;
            near.sound = bang;
            FlyingObstaclesDispenser.Row far = new FlyingObstaclesDispenser.Row();
            far.distanceLimit = 100000;
            dispenser.ObstacleVariations = new FlyingObstaclesDispenser.Row[] { near, far };
        });
        Program.Command("wait 1.1");
        FlyingObstacle thrown = dispenser.GetComponentInChildren<FlyingObstacle>();
        Assert.NotNull(thrown);
        Assert.Equal("rock", thrown.GetComponentInChildren<SpriteRenderer>().sprite.name);
        Assert.InRange(thrown.transform.position.x - Car.instance.transform.position.x, 90, 101);

        thrown.SendMessage("OnCollisionEnter2D", new Collision2D(Car.instance.gameObject, Vector2.left * 10));
        Assert.False(thrown.gameObject.activeSelf);
        Assert.True(DamageTests.Playing("event:/FX/Bang"));
        Program.Command("wait 1");
        Assert.True(thrown.gameObject.activeSelf);
        Assert.Single(dispenser.GetComponentsInChildren<FlyingObstacle>());
    }

    [Fact]
    public void SnowballsGrowShrinkSplitAndBreakFree()
    {
        snowball ball = null;
        Host.Build(delegate
        {
            GameObject flakes = Host.Asset(null, new GameObject("Snow Flakes"));
            flakes.AddComponent<ParticleSystem>();
            GameObject group = Node("Snowballs", null, CarAt(30, 5));
            group.AddComponent<BoxCollider2D>().isTrigger = true;
            group.AddComponent<ballsbreaker>();
            GameObject go = Node("Snowball", group.transform, Vector3.zero);
            Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
            rb.isKinematic = true;
            rb.mass = 60;
            go.AddComponent<CircleCollider2D>();
            ball = go.AddComponent<snowball>();
            ball.snowFlakes = flakes;
        });
        Program.Step(1);
        ball.SendMessage("OnCollisionEnter2D", new Collision2D(Road(), Vector2.down * 5));
        Assert.Equal(1.05f, ball.transform.localScale.x, 3);
        Assert.True(ball.GetComponent<Rigidbody2D>().mass > 60);

        ball.SendMessage("OnCollisionEnter2D", new Collision2D(Car.instance.gameObject, Vector2.left * 60));
        Assert.False(ball.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(1.05f / 1.7f, ball.transform.localScale.x, 3);
        Assert.Equal(60, ball.GetComponent<Rigidbody2D>().mass);
        Assert.Equal(2, ball.transform.parent.GetComponentsInChildren<snowball>().Length);

        ball.SendMessage("OnCollisionEnter2D", new Collision2D(Car.instance.transform.parent.FindChild("Front Tire").gameObject, Vector2.left * 5));
        Assert.Equal(1.05f / 1.7f / 1.5f, ball.transform.localScale.x, 3);
        for (int i = 0; i < 3; i++)
            ball.SendMessage("OnCollisionEnter2D", new Collision2D(Road(), Vector2.down * 5));
        Program.Command("wait 2.5");
        Assert.True(ball == null);
        snowball rest = Assert.Single(Object.FindObjectsOfType<snowball>());
        rest.GetComponent<Rigidbody2D>().isKinematic = true;
        rest.transform.parent.SendMessage("OnTriggerEnter2D", Body);
        Assert.False(rest.GetComponent<Rigidbody2D>().isKinematic);
    }

    [Fact]
    public void BouncerBreaksTheCarAndThrowsIt()
    {
        Bouncer bouncer = null;
        Host.Build(delegate { bouncer = Node("Bouncer", null, CarAt(2, 0)).AddComponent<Bouncer>(); });
        Vector2 before = Car.instance.GetComponent<Rigidbody2D>().velocity;
        bouncer.OnCollisionStay2D(new Collision2D(Car.instance.gameObject, Vector2.zero));
        Assert.InRange(Vital("Hood"), 52, 53);
        Assert.NotEqual(before, Car.instance.GetComponent<Rigidbody2D>().velocity);
        Program.Command("wait 0.2");
        Assert.True(Car.instance.transform.FindChild("Rear Wheel Well").GetComponent<TireBreaker>().Health < 100);
    }

    [Fact]
    public void NpcCartIsRecycledAheadOfThePlayerAndBreaks()
    {
        GameObject cart = null;
        Host.Build(delegate
        {
            cart = Node("NPC Cart", null, CarAt(-300, 0));
            cart.tag = "AiCarContainer";
            cart.AddComponent<ReusableNPCCart>();
            GameObject body = Node("Base", cart.transform, Vector3.zero);
            body.AddComponent<Rigidbody2D>();
            body.AddComponent<AiCarInfo>();
            body.AddComponent<AiCarBody>();
            AiCar ai = body.AddComponent<AiCar>();
            ai.centerOfMass = body.transform;
            foreach (string tire in new string[] { "Front Tire", "Rear Tire" })
            {
                GameObject t = Node(tire, body.transform, new Vector3(tire == "Front Tire" ? 1 : -1, -0.5f, 0));
                t.tag = tire == "Front Tire" ? "AiFrontTire" : "AiRearTire";
                t.AddComponent<Rigidbody2D>();
                t.AddComponent<CircleCollider2D>();
                t.AddComponent<AiTire>();
                body.AddComponent<WheelJoint2D>().connectedBody = t.GetComponent<Rigidbody2D>();
            }
            GameObject part = Node("Roof", body.transform, Vector3.up);
            part.AddComponent<SpriteRenderer>();
            part.AddComponent<CircleCollider2D>();
            CarPartsGraphics graphics = part.AddComponent<CarPartsGraphics>();
            for (int i = 0; i < 3; i++)
            {
                graphics.PartVariations[i] = new CarPartsGraphics.Row();
                graphics.PartVariations[i].damage = 75 - 25 * i;
                graphics.PartVariations[i].sprite = new Sprite();
                graphics.PartVariations[i].sprite.name = "roof " + graphics.PartVariations[i].damage;
            }
            part.AddComponent<AiCarPartsBreaker>();
        });
        Program.Command("wait 1");
        Transform body2 = cart.transform.FindChild("Base");
        Assert.InRange(body2.position.x - Car.instance.transform.position.x, 150, 210);
        Assert.True(body2.position.y > 500);

        AiCarPartsBreaker roof = cart.GetComponentInChildren<AiCarPartsBreaker>();
        roof.SendMessage("OnCollisionEnter2D", new Collision2D(Road(), Vector2.down * 40, new ContactPoint2D(roof.transform.position)));
        Assert.InRange(roof.Health, 61, 63);
        Assert.Equal("roof 75", roof.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void OilFireIsLitWhenTheCarComesNear()
    {
        OilFire fire = null;
        Host.Build(delegate
        {
            GameObject go = Node("Oil Fire", null, CarAt(600, 0));
            go.AddComponent<BoxCollider2D>().enabled = false;
            GameObject flames = Node("Flames", go.transform, Vector3.zero);
            flames.AddComponent<ParticleSystem>().startSize = 10;
            Node("Smoke", flames.transform, Vector3.zero).AddComponent<ParticleSystem>().startSize = 8;
            Node("Animator", Node("Dude", go.transform, Vector3.zero).transform, Vector3.zero).AddComponent<Animator>();
            fire = go.AddComponent<OilFire>();
            fire.flames = flames;
            fire.flameHealth = 50;
        });
        ParticleSystem flame = fire.flames.GetComponent<ParticleSystem>();
        Program.Command("wait 1.5");
        Assert.True(fire.GetComponent<Collider2D>().enabled);
        Assert.Equal(10, flame.startSize);
        fire.transform.position = CarAt(300, 0);
        Program.Command("wait 0.5");
        Assert.Equal(6, flame.startSize, 3);
        Assert.Equal(5, fire.flames.transform.FindChild("Smoke").GetComponent<ParticleSystem>().startSize, 3);

        GameObject water = new GameObject("Water");
        water.tag = "water";
        water.AddComponent<BoxCollider2D>();
        fire.flameHealth = 0;
        fire.SendMessage("OnTriggerExit2D", water.GetComponent<Collider2D>());
        Assert.False(fire.flames.activeSelf);
        Assert.False(fire.GetComponent<Collider2D>().enabled);
        Assert.Contains("Kill", fire.GetComponentInChildren<Animator>().Triggers);
    }

    [Fact]
    public void ArsedestroyerGoesThreeSecondsAfterAHit()
    {
        GameObject go = null;
        Host.Build(delegate { go = Node("Arse", null, CarAt(5, 0)); go.AddComponent<arsedestroyer>(); });
        go.SendMessage("OnCollisionEnter2D", new Collision2D(Car.instance.gameObject, Vector2.left));
        Program.Command("wait 2.5");
        Assert.True(go != null);
        Program.Command("wait 1");
        Assert.True(go == null);
    }
}
