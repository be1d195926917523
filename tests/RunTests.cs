/*
 * Drives whole runs through the game's command interface and host, then asserts on the game's
 * global state. Most tests start with Play, which picks the first episode and vehicle and starts a
 * run. They then advance simulated time with Program.Wait, Program.Step or the wait command before
 * checking the car, road, camera, audio and HUD. Fly and Turn move the car directly to set up
 * jumps and flips. Music and Animator read FMOD parameters and animator triggers. Tests read and
 * write static state such as CarInfo, PlayerProgression and StatsCounter directly.
 */
using System.Linq;
using FMOD.Studio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : GameSession
{
    /// <summary>
    /// Uses the same command order as a player: episode and vehicle are chosen before play, so the
    /// run starts with episode 1 and vehicle 1 rather than whatever was selected before.
    /// </summary>
    private void Play()
    {
        Program.Command("episode 1");
        Program.Command("vehicle 1");
        Program.Command("play");
    }

    /// <summary>
    /// The car is thrown up at speed, as a bump would, and the host's physics flies it until it
    /// lands on the road.
    /// </summary>
    private void Fly(float speed)
    {
        Rigidbody2D body = Car.instance.GetComponent<Rigidbody2D>();
        // Only the vertical component is replaced, so the car keeps its forward speed while it is
        // thrown up.
        body.velocity = new Vector2(body.velocity.x, speed);
        // The loop below stops as soon as CarInfo.playerJumped is false, so this half second lets
        // the car leave the road first; otherwise the loop could end before the jump begins.
        Program.Wait(0.5f);
        // Steps one frame at a time until the jump flag clears, with 300 frames as a bound so a
        // car that never lands cannot keep the test running.
        for (int i = 0; i < 300 && CarInfo.playerJumped; i++)
            Program.Step(1);
    }

    /// <summary>
    /// Reads an FMOD parameter from the music event; Last picks the most recently added instance
    /// with that path and throws if there is none.
    /// </summary>
    private static float Music(string parameter)
    {
        EventInstance music = FMOD_StudioSystem.instance.events.Last(e => e.path == "event:/Music/Music");
        ParameterInstance param;
        music.getParameter(parameter, out param);
        float value;
        param.getValue(out value);
        return value;
    }

    /// <summary>
    /// Looks up the Animator at the given hierarchy path; tests read its Triggers to check which
    /// animations the game fired.
    /// </summary>
    private static Animator Animator(string path)
    {
        return GameObject.Find(path).GetComponent<Animator>();
    }

    [Fact]
    public void PlayLoadsTheEpisodesLevelAndCarInGameState()
    {
        Program.Command("episode 1");
        Program.Command("vehicle 1");
        // The click goes through the button's onClick, so the listener wired to the Play Button is
        // what starts the load.
        GameObject.Find("Play Button").GetComponent<Button>().onClick.Invoke();
        // The Loading trigger is checked right after the click, before any time passes; the two
        // seconds after it let the level load.
        Assert.Contains("Loading", Animator("Menus/Animator").Triggers);
        Program.Wait(2);

        Assert.Equal(Enums.UIState.Game, GameManager.currentUIState);
        // The music's transition parameter reads 0.15 in play, and the pause test expects 0 after
        // going home, so it tracks menu against game.
        Assert.Equal(0.15f, Music("transition"));
        Assert.Equal(Enums.Episode.CityOne, EccuGenerator.instance.CurrentEpisodeArt);
        Assert.Equal(Enums.Vehicle.First, Car.instance.CarNumber);
        // The name of the car's parent shows which vehicle root the car was placed under.
        Assert.Equal("InterceptorOne", Car.instance.transform.parent.name);
        // the Interceptor's settings at the car's seven upgrades
        Assert.Equal(1400f, CarInfo.MaxSpeed);
        // The first WheelJoint2D's frequency, and the front tire friction below, are compared to
        // three decimal places to allow for float rounding.
        Assert.Equal(4.5f, Car.instance.GetComponents<WheelJoint2D>()[0].suspension.frequency, 3);
        Assert.Equal(0.4f, GameObject.FindGameObjectWithTag("front_tire").GetComponent<Collider2D>().sharedMaterial.friction, 3);
    }

    [Fact]
    public void PlayDoesNothingWhileAPickIsLocked()
    {
        // The assertion makes the premise explicit that the chosen episode is locked, so the test
        // fails on the setup rather than on the outcome if that changes.
        GameInfo.SetEpisode((int)Enums.Episode.WinterOne);
        Assert.False(GameInfo.SelectedEpisode.Available);
        // PlayButtonClick is called directly, and two seconds are waited so a load, had it
        // started, would have switched the state and fired Loading.
        GameEvents.instance.PlayButtonClick();
        Program.Wait(2);

        Assert.Equal(Enums.UIState.Menu, GameManager.currentUIState);
        Assert.DoesNotContain("Loading", Animator("Menus/Animator").Triggers);
    }

    [Fact]
    public void TheRoadStartsAtTheStartpointGrowsAheadAndRunsUnbroken()
    {
        Play();
        Transform startpoint = GameObject.FindGameObjectWithTag("Startpoint").transform;
        // The startpoint sits at x 0 on the generator's vertical offset.
        Assert.Equal(new Vector3(0, EccuGenerator.OFFSET, 0), startpoint.position);
        // The car starts between x 45 and 45 + 28 × 1.5 = 87.
        Assert.InRange(Car.instance.transform.position.x, 45, 45 + 28 * 1.5f);

        Program.Command("wait 40");
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("terrain").OrderBy(b => b.transform.position.x).ToArray();
        // Forty seconds of driving leaves exactly ten terrain blocks, sorted by x so the first and
        // last bound the road.
        Assert.Equal(10, blocks.Length);
        // The startpoint object no longer exists by then.
        Assert.True(startpoint == null);
        EdgeCollider2D last = blocks[blocks.Length - 1].GetComponent<EdgeCollider2D>();
        // The road's end is the last collider point, in the block's local space, plus the block's
        // x, which assumes the block is neither rotated nor scaled.
        float end = last.points[last.points.Length - 1].x + last.transform.position.x;
        // The road must already reach more than 150 units ahead of the car.
        Assert.True(end > Car.instance.transform.position.x + 150);
        // Samples every unit from half a unit past the first block's position to the road's end: a
        // downward ray from high above must hit some terrain collider at each x, so any gap
        // between blocks fails.
        for (float x = blocks[0].transform.position.x + 0.5f; x < end; x += 1)
        {
            Assert.Contains(Physics2D.RaycastAll(new Vector2(x, 2000), Vector2.down), h => h.collider.CompareTag("terrain"));
        }
        Vector3 roadblock = GameObject.Find("ReverseRoadblock").transform.position;
        // The roadblock stands at the second block's x and rests on the surface: the first
        // collider the ray from above hits there is at the roadblock's height, to three decimals.
        Assert.Equal(blocks[1].transform.position.x, roadblock.x);
        Assert.Equal(roadblock.y, Physics2D.Raycast(new Vector2(roadblock.x, 2000), Vector2.down).point.y, 3);
    }

    [Fact]
    public void EveryNthBlockIsFlatWhenSet()
    {
        Play();
        // Set after the run has started; the assertion below only asks for at least two flat
        // blocks among those present after twenty seconds, not an exact count.
        EccuGenerator.instance.EveryNthFlatTerrain = 2;
        Program.Command("wait 20");

        int flat = 0;
        foreach (GameObject block in GameObject.FindGameObjectsWithTag("terrain"))
        {
            Vector2[] points = block.GetComponent<EdgeCollider2D>().points;
            // A block counts as flat when every collider point has exactly the first point's
            // height; no tolerance is used.
            if (points.All(p => p.y == points[0].y))
                flat++;
        }
        Assert.True(flat >= 2);
    }

    [Fact]
    public void ReleaseDrivesForwardBrakeBrakesAndTheCameraFollows()
    {
        Play();
        Program.Wait(1);
        Rigidbody2D body = Car.instance.GetComponent<Rigidbody2D>();
        // After one second with the pedal released, the car moves forward faster than 20 units a
        // second under full forward drive.
        Assert.True(body.velocity.x > 20);
        Assert.Equal(1f, Car.instance.Direction);
        Assert.True(Camera.main.transform.position.x > Car.instance.transform.position.x);
        // The camera zooms out with speed: at 40 units a second the orthographic size must exceed
        // 8 + 40 × 0.25 = 18.
        Assert.True(Camera.main.orthographicSize > 8 + body.velocity.x * 0.25f);

        Program.Command("brake");
        // Two frames after braking, the second wheel joint's motor is stopped; after three more
        // seconds it runs positive and the car rolls backwards, so holding the brake ends in
        // reversing.
        Program.Step(2);
        Assert.True(CarInfo.isBraking);
        Assert.Equal(0f, Car.instance.GetComponents<WheelJoint2D>()[1].motor.motorSpeed);
        Program.Wait(3);
        Assert.True(body.velocity.x < 0);
        Assert.True(Car.instance.GetComponents<WheelJoint2D>()[1].motor.motorSpeed > 0);

        Program.Command("release");
        Program.Wait(2);
        Assert.False(CarInfo.isBraking);
        Assert.True(body.velocity.x > 10);
        // Negative motor speed drives the car forward and positive drives it back, as the brake
        // and release checks together show.
        Assert.True(Car.instance.GetComponents<WheelJoint2D>()[1].motor.motorSpeed < 0);
    }

    [Fact]
    public void DownForcePressesTheCarOnTheRoad()
    {
        Play();
        Rigidbody2D body = Car.instance.GetComponent<Rigidbody2D>();
        // With no drive, no gravity and no vertical speed, a negative vertical velocity after two
        // host steps can only come from a force the game adds.
        Car.instance.Direction = 0;
        Host.Physics = null;
        body.gravityScale = 0;
        body.velocity = new Vector2(30, 0);
        Host.Step(2);
        Assert.True(body.velocity.y < 0);
    }

    [Fact]
    public void TheTripMeterShowsTheMetresAndTheDriverSitsInTheCar()
    {
        Play();
        Program.Command("wait 5");
        // Ten units of x past the start at 45 make one metre: a car at x 545 has travelled 50
        // metres, compared here at zero decimals.
        float metres = (Car.instance.transform.position.x - 45) / 10;
        Assert.Equal(metres, CarInfo.metersTravelled, 0);
        // The trip meter shows the metres truncated to a whole number, so 49.8 shows as 49.
        Assert.Equal(((int)CarInfo.metersTravelled).ToString(), GameObject.Find("Trip Meter").GetComponent<Text>().text);
        Transform driver = GameObject.Find("Player Character").transform;
        Assert.Equal("Seat", driver.parent.name);
        // The driver hangs under a Seat object that is a direct child of the car, so it moves with
        // the car.
        Assert.Same(Car.instance.transform, driver.parent.parent);
    }

    [Fact]
    public void ALandingAfterAJumpBoostsAndTheJumpIsMeasured()
    {
        Play();
        float x = Car.instance.transform.position.x;
        // no spin: the car lands on both wheels at once
        Car.instance.Direction = 0;
        Fly(20);

        Assert.False(CarInfo.isAir);
        // The landing is checked through every channel: boost force and landing boost, particles,
        // the feedback animation and the boost sound.
        Assert.True(CarInfo.boostForce > 5);
        Assert.True(Car.instance.LandingBoost > 0);
        Assert.True(Car.instance.transform.FindChild("Particles/Boost").GetComponent<ParticleSystem>().isPlaying);
        Assert.Contains("Boost1", Animator("Feedbacks Panel/Center/Animator").Triggers);
        Assert.Contains("event:/FX/Boost", FMOD_StudioSystem.instance.oneShots);
        Assert.True(PlayerProgression.LongJumpRecord > 1);
        // The record equals this jump's length, so this jump set it, and the jump meter shows New
        // Best.
        Assert.Equal(PlayerProgression.LongJumpRecord, CarInfo.metersJumped);
        Assert.Contains("New Best", Animator("HUD/Skijump Meter").Triggers);
    }

    [Fact]
    public void AFlipPast270DegreesCountsWithItsBonus()
    {
        Play();
        // Unlike the landing test, the drive direction is left as it is; the extra second lets the
        // flip be counted and shown.
        Fly(20);
        Program.Wait(1);

        Assert.True(StatsCounter.flipCount >= 1);
        Assert.Equal(StatsCounter.flipCount, PlayerProgression.Statsit.Flips);
        Assert.Contains("Flipbonus Add", Animator("Feedbacks Panel/Right/Animator").Triggers);
        // The bonus text is a plus sign and ten per flip: two flips show "+20".
        Assert.Equal("+" + 10 * StatsCounter.flipCount, GameObject.Find("Flipbonus Count Text").GetComponent<Text>().text);
    }

    [Fact]
    public void EachFlipAfterTheFirstTakesAWholeTurn()
    {
        Play();
        // Kinematic, so only the rotations Turn sets move the car.
        Car.instance.GetComponent<Rigidbody2D>().isKinematic = true;
        // Cumulative turns of 300, 600 and 690 degrees: the first flip counts once past 270, the
        // next only after a further whole 360, which is reached between 600 and 690.
        Turn(300);
        Assert.Equal(1, StatsCounter.flipCount);
        Turn(300);
        Assert.Equal(1, StatsCounter.flipCount);
        Turn(90);
        Assert.Equal(2, StatsCounter.flipCount);
    }

    /// <summary>
    /// Turns the held car nose over, 30 degrees a frame.
    /// </summary>
    private static void Turn(int degrees)
    {
        // Turns in 30 degree steps, one frame each, rounding up: 90 takes three frames, 300 takes
        // ten, and 100 would take four, turning 120 degrees.
        for (int turned = 0; turned < degrees; turned += 30)
        {
            // The extra rotation is multiplied on the left, so it turns about the world z axis and
            // adds to whatever rotation the car already has.
            Car.instance.transform.rotation = Quaternion.Euler(0, 0, -30) * Car.instance.transform.rotation;
            Program.Step(1);
        }
    }

    [Fact]
    public void AWheelieEasesTheGasEvenWhileTheCarTipsForward()
    {
        Play();
        Assert.Equal(1, Car.instance.Direction);
        // The flags are set by hand to put the car into a wheelie without driving into one.
        CarInfo.isFrontAir = true;
        CarInfo.isWheeling = true;
        for (int i = 0; i < 3; i++)
        {
            // The spin is set again before each frame, so all three frames see the car tipping
            // forward; negative angular velocity is clockwise.
            Car.instance.GetComponent<Rigidbody2D>().angularVelocity = -20;
            Program.Step(1);
        }

        // A direction below 1 means the gas was eased although the car is tipping forward.
        Assert.True(Car.instance.Direction < 1);
    }

    [Fact]
    public void TheWindLiftsAnAirborneCarTiltedUp()
    {
        Play();
        Transform root = Car.instance.transform.parent;
        Rigidbody2D body = Car.instance.GetComponent<Rigidbody2D>();
        // Lifting the car's parent moves the car and everything else under it five units up.
        root.position = root.position + new Vector3(0, 5, 0);
        Host.Physics = null;
        // Steps until the car registers as airborne, then sets a known pose: tilted up 30 degrees,
        // with no spin and no vertical speed.
        while (!CarInfo.isAir)
            Host.Step(1);
        Car.instance.transform.rotation = Quaternion.Euler(0, 0, 30);
        body.angularVelocity = 0;
        body.velocity = new Vector2(body.velocity.x, 0);
        Host.Step(2);

        // Compared at one decimal place; the height above the road must exceed the five units the
        // car was lifted.
        Assert.Equal(0.5f, CarInfo.airingAngle, 1);
        Assert.True(CarInfo.airHeight > 5);
        // Rising after two steps from zero vertical speed shows that the lift outweighs gravity at
        // this tilt.
        Assert.True(body.velocity.y > 0);
    }

    [Fact]
    public void PauseStopsTimeResumeBringsItBackAndHomeGoesToTheMenu()
    {
        Play();
        Program.Command("pause");
        // Pausing stops time outright and pauses the music event.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(FMOD_StudioSystem.instance.events.Last(e => e.path == "event:/Music/Music").paused);

        Program.Command("resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(FMOD_StudioSystem.instance.events.Last(e => e.path == "event:/Music/Music").paused);
        // The button path differs from the resume command: three frames after Resume the time
        // scale is still strictly between 0 and 1, so time comes back gradually instead of at
        // once.
        GameObject.Find("Pause Button").GetComponent<Button>().onClick.Invoke();
        GameObject.Find("Resume Button").GetComponent<Button>().onClick.Invoke();
        Program.Step(3);
        Assert.True(Time.timeScale > 0 && Time.timeScale < 1);

        Program.Command("pause");
        // Home is issued from the paused state and returns to the menu, firing BackToStart and
        // setting the music transition to 0.
        Program.Command("home");
        Assert.Equal(Enums.UIState.Menu, GameManager.currentUIState);
        Assert.Contains("BackToStart", Animator("Menus/Animator").Triggers);
        Assert.Equal(0f, Music("transition"));
    }
}
