/*
 * Drives the car's damage model through the host's commands. Each test starts from a fresh launch,
 * which the constructor turns into a run of the first episode with the first vehicle, five seconds
 * in. Hits go through Hit, which first waits for road under the car. The tests then read health
 * values, sprites, joints, pools and sounds straight from the game's objects. Drive and
 * Program.Step advance the simulation frame by frame, and the wait command advances it in game
 * time. Playing is public static so that HazardTests can reuse it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DamageTests : GameSession
{
    /// <summary>
    /// Runs after GameSession's constructor has launched the game, so these commands act on a
    /// freshly launched session.
    /// </summary>
    public DamageTests()
    {
        Program.Command("episode 1");
        Program.Command("vehicle 1");
        Program.Command("play");
        Program.Command("wait 5");
    }

    static Transform Part(string path)
    {
        return Car.instance.transform.FindChild(path);
    }

    static int Pieces(string pool)
    {
        // GetComponentsInChildren also returns the pool's own Transform and deeper descendants;
        // keeping only those whose parent is the pool counts its direct children alone.
        return GameObject.Find(pool).GetComponentsInChildren<Transform>().Count(t => t.parent == GameObject.Find(pool).transform);
    }

    /// <summary>
    /// The host's hit, once the car is over a road (not over the gap between two blocks).
    /// </summary>
    public static void Hit(float speed)
    {
        // Casts straight down from 1000 units above the car and steps one frame at a time until
        // some hit is tagged terrain; RaycastAll keeps other colliders above the road from hiding
        // it. After 60 frames without road, the hit is sent anyway.
        for (int i = 0; i < 60 && !Physics2D.RaycastAll(Car.instance.transform.position + Vector3.up * 1000, Vector2.down).Any(h => h.collider.CompareTag("terrain")); i++)
            Program.Step(1);
        Program.Command("hit " + speed);
    }

    public static bool Playing(string path)
    {
        // True if any event instance with this path is playing; other instances of the same path
        // in other states don't matter.
        foreach (FMOD.Studio.EventInstance e in FMOD_StudioSystem.instance.events)
        {
            FMOD.Studio.PLAYBACK_STATE state;
            e.getPlaybackState(out state);
            if (e.path == path && state == FMOD.Studio.PLAYBACK_STATE.PLAYING)
                return true;
        }
        return false;
    }

    [Fact]
    public void BodyPartsBreakThroughTheirStagesAndThrowPieces()
    {
        // Gives the hood a motor-driven hinge to a new Bumper body so its joint can be watched:
        // per the asserts, a 40 hit only turns the motor off, and the 70 hit that takes the hood
        // to 0 disables the joint and unparents the bumper.
        CarPartsBreaker hood = Part("Hood").GetComponent<CarPartsBreaker>();
        HingeJoint2D joint = hood.gameObject.AddComponent<HingeJoint2D>();
        GameObject bumper = new GameObject("Bumper");
        bumper.transform.SetParent(Car.instance.transform, false);
        joint.connectedBody = bumper.AddComponent<Rigidbody2D>();
        joint.useMotor = true;
        hood.LoosingJoint = joint;
        hood.JointReleaseLimit = 20;
        hood.JointBreakLimit = 60;

        Hit(40);
        Assert.InRange(hood.Health, 61, 63);
        Assert.Equal("Hood 75", hood.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Pieces("FlyingCarPartsPool") > 0);
        Assert.False(joint.useMotor);
        Assert.True(joint.enabled);
        // The displayed car health is expected to stay at 100 after this 40 hit, while the later
        // 70 hit leaves CarHealth at 30, that is 100 - 70.
        Assert.Equal("100", UIManagerGame.instance.healthText.text);

        WreckagePart wreck = GameObject.Find("FlyingWreckagePartsPool").GetComponentInChildren<WreckagePart>();
        int pieces = GameObject.Find("FlyingWreckagePartsPool").GetComponentsInChildren<WreckagePart>().Length;
        // A wreckage piece hitting the car body halves its scale and adds one piece to the
        // wreckage pool; 3.5 seconds later that piece is inactive and back at scale 1.
        wreck.SendMessage("OnCollisionEnter2D", new Collision2D(Part("Body").gameObject, Vector2.up));
        Assert.Equal(0.5f, wreck.transform.localScale.x);
        Assert.Equal(pieces + 1, GameObject.Find("FlyingWreckagePartsPool").GetComponentsInChildren<WreckagePart>().Length);
        Program.Command("wait 3.5");
        Assert.False(wreck.gameObject.activeSelf);
        Assert.Equal(1, wreck.transform.localScale.x);

        Hit(70);
        Assert.Equal(0, hood.Health);
        Assert.False(hood.GetComponent<SpriteRenderer>().enabled);
        Assert.False(joint.enabled);
        Assert.Null(bumper.transform.parent);
        Assert.Equal(30, CarHealth.instance.Health);
    }

    [Fact]
    public void BoostersLowerOrStopTheDamage()
    {
        CarPartsBreaker hood = Part("Hood").GetComponent<CarPartsBreaker>();
        BoosterHandler.immortalityShortTerm = true;
        Hit(70);
        Assert.Equal(100, hood.Health);
        BoosterHandler.immortalityShortTerm = false;
        // A reducer of 20 is expected to absorb a 30 hit completely and to let a 40 hit cost the
        // hood only 18 to 20.
        BoosterHandler.damageReducer = 20;
        Hit(30);
        Assert.Equal(100, hood.Health);
        Hit(40);
        Assert.InRange(hood.Health, 80, 82);
    }

    [Fact]
    public void WheelsStepThroughTheirStagesAndComeOff()
    {
        TireBreaker well = Part("Front Wheel Well").GetComponent<TireBreaker>();
        GameObject tire = well.tire;
        // A 30 hit lowers the well's health; two 50 hits then give the tire a sprite whose name
        // starts with "tire ", move the front joint's connectedAnchor off zero and shrink the
        // collider radius below 0.5.
        Hit(30);
        Assert.True(well.Health < 100);
        Hit(50);
        Hit(50);
        Assert.StartsWith("tire ", tire.GetComponent<SpriteRenderer>().sprite.name);
        Assert.NotEqual(Vector2.zero, JointBreaker.instance.FrontTireJoint.connectedAnchor);
        Assert.True(tire.GetComponent<CircleCollider2D>().radius < 0.5f);

        // Half a second after BreakWheels(200), the tire must be unparented, the front joint
        // disabled, and both tires and the motor marked dead.
        CarHealth.instance.BreakWheels(200);
        Program.Command("wait 0.5");
        Assert.Null(tire.transform.parent);
        Assert.False(JointBreaker.instance.FrontTireJoint.enabled);
        Assert.False(CarInfo.FrontTireAlive);
        Assert.False(CarInfo.RearTireAlive);
        Assert.False(CarInfo.MotorAlive);

        // With the car stopped and its wheels gone, its health must still fall by more than 3
        // within three seconds.
        Car.instance.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        int health = CarHealth.instance.Health;
        Program.Command("wait 3");
        Assert.True(CarHealth.instance.Health < health - 3);
    }

    /// <summary>
    /// Holds the car's speed for the frames, as a slope or a flight would.
    /// </summary>
    static void Drive(float speed, int frames)
    {
        // Velocity is set again before every frame so nothing can slow the car; Vector2.right *
        // speed also zeroes the vertical speed each frame.
        for (int i = 0; i < frames; i++)
        {
            Car.instance.GetComponent<Rigidbody2D>().velocity = Vector2.right * speed;
            Program.Step(1);
        }
    }

    [Fact]
    public void SevereHitTakesAWheelOffUnlessTheCarLandsOnBoth()
    {
        TireBreaker well = Part("Front Wheel Well").GetComponent<TireBreaker>();
        // With both tires marked landed, a 70 hit costs the front well only a quarter: 100 - 70/4
        // = 82.5, and the tire stays on.
        CarInfo.frontTireLanded = true;
        CarInfo.rearTireLanded = true;
        Hit(70);
        Assert.Equal(100 - 70 / 4f, well.Health);
        Assert.NotNull(well.tire.transform.parent);
        // With the rear tire off the ground, the full 70 lands: 82.5 - 70 = 12.5, and the front
        // tire comes off.
        CarInfo.rearTireLanded = false;
        Hit(70);
        Assert.Equal(100 - 70 / 4f - 70, well.Health);
        Assert.Null(well.tire.transform.parent);
        Assert.False(CarInfo.FrontTireAlive);
    }

    [Fact]
    public void HardHitLeaksOilThatCatchesFireAndTheMotorExplodes()
    {
        MotorBreaker motor = MotorBreaker.instance;
        // A 35 hit costs the motor 3 to 4 and starts the oil smoke. Then 200 frames at speed 5
        // must leave more than ten oil splashes in the pool and set the motor burning with its
        // flame sound.
        Hit(35);
        Assert.InRange(motor.MotorHealth, 96, 97);
        Assert.True(motor.OilSmokeParticle.isPlaying);
        Drive(5, 200);
        Assert.True(GameObject.Find("OilLeakPool").GetComponentsInChildren<OilSplashAndFire>().Length > 10);
        Assert.True(motor.Fireing);
        Assert.True(motor.OilFireParticle.isPlaying);
        Assert.True(Playing("event:/FX/Flames"));
        // Two more frames are enough for at least one splash's own fire to be playing.
        Program.Step(2);
        Assert.Contains(Object.FindObjectsOfType<OilSplashAndFire>(), o => o.fireParticle.isPlaying);

        Rigidbody2D body = Car.instance.GetComponent<Rigidbody2D>();
        // Kinematic keeps gravity from pulling the car back down while its parent is lifted 40
        // units, so 120 frames at speed 40 act as a flight; after them the motor fire and its
        // sound are off.
        body.isKinematic = true;
        Car.instance.transform.parent.position += Vector3.up * 40;
        Drive(40, 120);
        Assert.False(motor.Fireing);
        Assert.False(Playing("event:/FX/Flames"));
        // Back on the road, driving at 5 lights the fire again; once the wheels are broken, the
        // detached front tire's SmallFire particles are playing.
        body.isKinematic = false;
        Car.instance.transform.parent.position += Vector3.down * 40;
        Drive(5, 200);
        Assert.True(motor.Fireing);
        CarHealth.instance.BreakWheels(200);
        Program.Command("wait 0.2");
        Assert.True(JointBreaker.instance.FrontTireJoint.connectedBody.transform.FindChild("SmallFire").GetComponent<ParticleSystem>().isPlaying);

        // Up to ten 100 hits, stopping once motor health reaches 0; the explosion particles and
        // the one-shot explosion sound must follow.
        for (int i = 0; i < 10 && motor.MotorHealth > 0; i++)
            Hit(100);
        Assert.True(motor.boomParticle.isPlaying);
        Assert.Contains("event:/FX/Explosion", FMOD_StudioSystem.instance.oneShots);
    }

    [Fact]
    public void HealthTextShowsItsBandAndZeroEndsTheRun()
    {
        Text text = UIManagerGame.instance.healthText;
        // UpdateHealth(40) takes 100 to 60 and shows -40 as the hit force; each band reached here,
        // 60, 20 and finally the fatal one, has its own text color.
        CarHealth.instance.UpdateHealth(40);
        Assert.Equal("60", text.text);
        Assert.Equal("-40", UIManagerGame.instance.hitForceText.text);
        Assert.Equal((Color)new Color32(255, 237, 96, 255), text.color);
        // Two frames later the camera's z rotation is no longer 0.
        Program.Step(2);
        Assert.NotEqual(0, Camera.main.transform.eulerAngles.z);
        CarHealth.instance.UpdateHealth(40);
        Assert.Equal((Color)new Color32(255, 123, 75, 255), text.color);
        Assert.False(GameManager.IsDead);

        // The third 40 ends the run: a Gameover trigger, the motor dead, motors off on every wheel
        // joint, and within a second timeScale below 1.
        CarHealth.instance.UpdateHealth(40);
        Assert.Equal((Color)new Color32(19, 132, 212, 255), text.color);
        Assert.True(GameManager.IsDead);
        Assert.Contains("Gameover", GameObject.Find("Menus/Animator").GetComponent<Animator>().Triggers);
        Assert.False(CarInfo.MotorAlive);
        Assert.All(Car.instance.GetComponents<WheelJoint2D>(), j => Assert.False(j.useMotor));
        Program.Command("wait 1");
        Assert.True(Time.timeScale < 1);
    }

    [Fact]
    public void CarFallingBelowTheWorldDies()
    {
        // Moving the car's parent to x -1000, y -20 drops it below the world; within 1.5 s the run
        // is over and health has fallen by at least 1337.
        Car.instance.transform.parent.position = new Vector3(-1000, -20, 0);
        Program.Command("wait 1.5");
        Assert.True(GameManager.IsDead);
        Assert.True(CarHealth.instance.Health <= 100 - 1337);
    }
}
