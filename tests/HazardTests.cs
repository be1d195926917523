/*
 * Plays each hazard in the levels against the car. Play starts a run of the given episode with the
 * first vehicle and waits five seconds. A test then finds the hazard and triggers it, by the
 * host's touch command, by SendMessage with a built Collision2D, or by setting fields. It checks
 * damage, pooling, sizes and sounds. Road finds the terrain object under the car for the
 * hand-built collisions, and Vital reads a body part's health. Unlike DamageTests, each test picks
 * its own episode.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The hazards the episodes' levels hold along the road, met with the host's touch.
/// </summary>
public class HazardTests : GameSession
{
    static void Play(string episode)
    {
        Program.Command("episode " + episode);
        Program.Command("vehicle 1");
        Program.Command("play");
        Program.Command("wait 5");
    }

    static GameObject Road()
    {
        Vector3 p = Car.instance.transform.position;
        // Casts down from 1000 units above the car; First throws if no terrain lies below, so
        // callers need the car over road.
        return Physics2D.RaycastAll(new Vector2(p.x, p.y + 1000), Vector2.down).First(h => h.collider.CompareTag("terrain")).collider.gameObject;
    }

    static float Vital(string name)
    {
        return Car.instance.transform.FindChild(name).GetComponent<CarPartsBreaker>().Health;
    }

    [Fact]
    public void TornadoChasesThroughItsCarrotAndHurtsTheCarItOverlaps()
    {
        Play("1");
        // The tornado's collider must be live, and the tornado within 15 units of its carrot,
        // which is moving at a height above 500.
        Tornado tornado = Object.FindObjectOfType<Tornado>();
        Assert.True(tornado.GetComponent<Collider2D>().enabled);
        CarrotToCatch target = Object.FindObjectOfType<CarrotToCatch>();
        Assert.True(target.moveCarrot && target.transform.position.y > 500);
        Assert.True(Vector3.Distance(tornado.transform.position, target.transform.position) < 15);

        // A touch hurts the hood and the front wheel well within 0.1 s and throws car parts into
        // the flying pool.
        Program.Command("touch Tornado");
        Program.Command("wait 0.1");
        Assert.True(Vital("Hood") < 100);
        Assert.NotNull(GameObject.Find("FlyingCarPartsPool").GetComponentInChildren<SpriteRenderer>());
        Assert.True(Car.instance.transform.FindChild("Front Wheel Well").GetComponent<TireBreaker>().Health < 100);
    }

    [Fact]
    public void FlyingObstaclesComeFromThePoolAheadOfTheCarAndBreakOnIt()
    {
        Play("1");
        FlyingObstacle[] thrown = Object.FindObjectsOfType<FlyingObstacle>();
        // At least one rock must already be more than 60 units ahead of the car.
        Assert.Contains(thrown, o => o.transform.position.x - Car.instance.transform.position.x > 60 && o.GetComponentInChildren<SpriteRenderer>().sprite.name == "rock");

        GameObject hit = GameObject.Find("Flying Obstacle(Clone)");
        // A touched obstacle goes inactive at once with its hit sound and is active again within a
        // second, and the number of obstacles is unchanged, so it is reused rather than destroyed
        // or replaced.
        Program.Command("touch Flying Obstacle");
        Assert.False(hit.activeSelf);
        Assert.True(DamageTests.Playing("event:/FX/ObstacleHit"));
        Program.Command("wait 1");
        Assert.True(hit.activeSelf);
        Assert.Equal(thrown.Length, Object.FindObjectsOfType<FlyingObstacle>().Length);
    }

    [Fact]
    public void FlyingObstaclesComeFasterEachHundredMetresDrawnOnceFromEachRowReached()
    {
        Play("1");
        FlyingObstaclesDispenser dispenser = Object.FindObjectOfType<FlyingObstaclesDispenser>();
        // At 5000 metres, twenty spawner calls must leave the private interval at 0.5 and the
        // private list with two entries; reflection with NonPublic | Instance reads them.
        CarInfo.metersTravelled = 5000;
        for (int i = 0; i < 20; i++)
            dispenser.SendMessage("ObstacleSpawner");

        System.Type type = typeof(FlyingObstaclesDispenser);
        System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        Assert.Equal(0.5f, (float)type.GetField("tempInterval", flags).GetValue(dispenser));
        Assert.Equal(2, ((System.Collections.IList)type.GetField("mylist", flags).GetValue(dispenser)).Count);
    }

    [Fact]
    public void WintersSnowballsBreakFreeGrowSplitAndShrink()
    {
        // Marks episode 3, index 2, as bought before starting it.
        PlayerProgression.Episodes[2].Bought = true;
        Play("3");
        snowball ball = GameObject.Find("Snowball").GetComponent<snowball>();
        // A landing on the road at speed 5 grows the ball to scale 1.05 and its mass above 60.
        ball.SendMessage("OnCollisionEnter2D", new Collision2D(Road(), Vector2.down * 5));
        Assert.Equal(1.05f, ball.transform.localScale.x, 3);
        Assert.True(ball.GetComponent<Rigidbody2D>().mass > 60);

        // Touching the group frees every ball from kinematic. A touch at car speed 60 splits the
        // ball into three, divides its scale by 1.7 (1.05 / 1.7 is about 0.618) and sets its mass
        // to 60.
        Program.Command("touch Snowballs");
        Assert.All(Object.FindObjectsOfType<snowball>(), b => Assert.False(b.GetComponent<Rigidbody2D>().isKinematic));
        Car.instance.GetComponent<Rigidbody2D>().velocity = Vector2.right * 60;
        Program.Command("touch Snowball");
        Assert.Equal(1.05f / 1.7f, ball.transform.localScale.x, 3);
        Assert.Equal(60, ball.GetComponent<Rigidbody2D>().mass);
        Assert.Equal(3, Object.FindObjectsOfType<snowball>().Length);

        Car.instance.GetComponent<Rigidbody2D>().velocity = Vector2.right * 10;
        Program.Step(1);
        // A front-tire touch at speed 10 divides the scale again, by 1.5: 1.05 / 1.7 / 1.5 is
        // about 0.412.
        Program.Command("touch Snowball with Front Tire");
        Assert.Equal(1.05f / 1.7f / 1.5f, ball.transform.localScale.x, 3);
        // After three more landings the ball is gone within 0.2 s; == is used because a destroyed
        // UnityEngine.Object only equals null through its own operator.
        for (int i = 0; i < 3; i++)
            ball.SendMessage("OnCollisionEnter2D", new Collision2D(Road(), Vector2.down * 5));
        Program.Command("wait 0.2");
        Assert.True(ball == null);
    }

    [Fact]
    public void BouncerBreaksTheCarAndThrowsIt()
    {
        Play("1");
        // A bouncer touch takes the hood to 52 or 53 and raises the car's x speed by more than 5;
        // within 0.2 s the rear wheel well is hurt too.
        Vector2 before = Car.instance.GetComponent<Rigidbody2D>().velocity;
        Program.Command("touch Bouncer");
        Assert.InRange(Vital("Hood"), 52, 53);
        Assert.True(Car.instance.GetComponent<Rigidbody2D>().velocity.x > before.x + 5);
        Program.Command("wait 0.2");
        Assert.True(Car.instance.transform.FindChild("Rear Wheel Well").GetComponent<TireBreaker>().Health < 100);
    }

    [Fact]
    public void NpcCartIsRecycledAheadOfThePlayerAndBreaks()
    {
        Play("1");
        Transform cart = GameObject.Find("NPC Cart/Base").transform;
        // Ten seconds on, the cart must sit 150 to 210 units ahead and above height 500, so it has
        // been placed ahead of the car again.
        Assert.True(cart.position.x > Car.instance.transform.position.x);
        Program.Command("wait 10");
        Assert.InRange(cart.position.x - Car.instance.transform.position.x, 150, 210);
        Assert.True(cart.position.y > 500);

        AiCarPartsBreaker roof = cart.GetComponentInChildren<AiCarPartsBreaker>();
        // A roof landing at speed 40, at the roof's own point, gives what a 40 hit gives the
        // player's hood: health 61 to 63 and the 75 sprite.
        roof.SendMessage("OnCollisionEnter2D", new Collision2D(Road(), Vector2.down * 40, new ContactPoint2D(roof.transform.position)));
        Assert.InRange(roof.Health, 61, 63);
        Assert.Equal("npc roof 75", roof.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void OilFireIsLitWhenTheCarComesNearAndGoesOutInWater()
    {
        Play("1");
        OilFire fire = Object.FindObjectOfType<OilFire>();
        ParticleSystem flame = fire.flames.GetComponent<ParticleSystem>();
        Assert.True(fire.GetComponent<Collider2D>().enabled);
        // The flame starts at size 10; five seconds later it and its smoke are both at 2.
        Assert.Equal(10, flame.startSize);
        Program.Command("wait 5");
        Assert.Equal(2, flame.startSize, 3);
        Assert.Equal(2, fire.flames.transform.FindChild("Smoke").GetComponent<ParticleSystem>().startSize, 3);

        // Water puts it out: flames inactive, collider disabled and a Kill trigger on its
        // animator.
        Program.Command("touch Oilfire with Water");
        Assert.False(fire.flames.activeSelf);
        Assert.False(fire.GetComponent<Collider2D>().enabled);
        Assert.Contains("Kill", fire.GetComponentInChildren<Animator>().Triggers);
    }
}
