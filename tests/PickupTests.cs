/*
 * Pickups and boosters on the level as the scene builder makes it, through the host's commands
 * (touch NAME: the car meeting a box): the prize box, the booster box and its ten boosters with
 * their icons, the toolbox, the boxes' parachutes and the prize magnet.
 */
using System;
using System.Linq;
using FMOD.Studio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PickupTests : GameSession
{
    /// <summary>
    /// Every test begins inside a run one second in, by which time the prize and booster boxes have
    /// fallen onto the road, as the parachute test relies on.
    /// </summary>
    public PickupTests()
    {
        Program.Command("play");
        Program.Command("wait 1");
    }

    /// <summary>
    /// The booster box, dropped again, draws the given booster (the engine's random numbers seeded
    /// for it) and the car meets it.
    /// </summary>
    private static void CollectBooster(Enums.BoosterItems booster)
    {
        // Reset drops the box again so it can be collected once more.
        GameObject.Find("Booster Box").GetComponent<Boosterbox>().Reset();
        // Seeds are tried from 1 upward until the first Range(0, 10) draw, which yields 0 to 9,
        // equals the booster's enum value. The winning seed is applied again because the check
        // used up that draw, so the box's own draw repeats it. For example, if seed 1 draws 4 and
        // seed 2 draws the wanted 7, the engine is re-seeded with 2. A booster value outside 0 to
        // 9 would keep this loop running forever.
        int seed = 0;
        do
        {
            UnityEngine.Random.InitState(++seed);
        } while (UnityEngine.Random.Range(0, 10) != (int)booster);
        UnityEngine.Random.InitState(seed);
        Program.Command("touch Booster Box");
    }

    private static Transform[] Icons()
    {
        // A Transform enumerates its children in order, so this is the icon row from the first
        // slot to the last.
        return UIManagerGame.instance.boostersPanel.Cast<Transform>().ToArray();
    }

    private static string[] IconNames()
    {
        // Each icon is identified by its sprite's name, which the tests compare with booster enum
        // names.
        return Icons().Select(icon => icon.GetComponentInChildren<Image>().sprite.name).ToArray();
    }

    private static PLAYBACK_STATE Copter()
    {
        PLAYBACK_STATE state;
        // Single throws unless exactly one copter event exists, so a second started instance also
        // fails the test.
        FMOD_StudioSystem.instance.events.Single(e => e.path == "event:/FX/Copter").getPlaybackState(out state);
        return state;
    }

    [Fact]
    public void PrizeBoxAddsOnePackShowsTheNewCountAndIsCollectedOnce()
    {
        // Starting at three makes the single increase visible: two touches end at four, because
        // the first touch hides the box and turns off its collider.
        PlayerProgression.PacketCount = 3;
        GameObject box = GameObject.Find("Prize Box");

        Program.Command("touch Prize Box");
        Program.Command("touch Prize Box");

        Assert.Equal(4, PlayerProgression.PacketCount);
        Assert.Equal("4", GameObject.Find("Giftbox Count Text").GetComponent<Text>().text);
        // Single checks the pickup feedback and sound fired once, not once per touch.
        Assert.Single(GameObject.Find("Feedbacks Panel/Left/Animator").GetComponent<Animator>().Triggers, "Pick Up Giftbox");
        Assert.False(box.GetComponent<SpriteRenderer>().enabled);
        Assert.False(box.GetComponent<Collider2D>().enabled);
        Assert.Single(FMOD_StudioSystem.instance.oneShots, "event:/FX/ItemCollect");
    }

    [Fact]
    public void CollectedPrizeBoxComesBackAheadOfTheCarAndDropsOntoTheRoad()
    {
        Prizebox box = GameObject.Find("Prize Box").GetComponent<Prizebox>();
        Program.Command("touch Prize Box");
        // A second later the collected box is shown again more than 25 units ahead of the car;
        // after another 1.5 s it has landed with its chute off and no velocity.
        Program.Command("wait 1");

        Assert.True(box.GetComponent<Collider2D>().enabled && box.GetComponent<SpriteRenderer>().enabled);
        Assert.True(box.transform.position.x > Car.instance.transform.position.x + 25);
        Program.Command("wait 1.5");
        Assert.False(box.Parachute.activeSelf);
        Assert.Equal(Vector2.zero, box.GetComponent<Rigidbody2D>().velocity);

        Program.Command("touch Prize Box");
        // The count starts from zero in each test, so one touch in each of the box's two lives
        // gives 2.
        Assert.Equal(2, PlayerProgression.PacketCount);
    }

    [Fact]
    public void BoxWithoutAParachuteLandsAndIsCollectedWithNoError()
    {
        // Removing the parachute checks that collecting copes with a null chute. Three seconds
        // cover the box's return and landing, and no host text may start with "Error:".
        GameObject.Find("Prize Box").GetComponent<CollectableBox>().Parachute = null;
        Program.Command("touch Prize Box");
        Program.Command("wait 3");
        Program.Command("touch Prize Box");

        Assert.Equal(2, PlayerProgression.PacketCount);
        Assert.DoesNotContain(Host.GUITexts, t => t.StartsWith("Error:"));
    }

    [Fact]
    public void BoosterBoxGivesEachOfItsTenBoostersItsEffectAndLaysOutItsIcon()
    {
        foreach (Enums.BoosterItems booster in Enum.GetValues(typeof(Enums.BoosterItems)))
        {
            CollectBooster(booster);
            // After each collection the newest icon sits at the end of the row.
            Assert.Equal(booster.ToString(), IconNames().Last());
        }
        // One 70-point hit is taken with all ten boosters active, and the car is expected to keep
        // 100 health.
        Program.Command("hit 70");

        Assert.Equal(100, CarHealth.instance.Health);
        Assert.True(BoosterHandler.boosterShortTerm && Car.instance.LandingBoost > 0);
        Assert.True(Car.instance.transform.FindChild("Particles/Boost").GetComponent<ParticleSystem>().isPlaying);
        Assert.Contains("event:/FX/Boost", FMOD_StudioSystem.instance.oneShots);
        Propeller propeller = UnityEngine.Object.FindObjectOfType<Propeller>();
        Assert.True(propeller.GetComponent<Animator>().GetBool("Play") && propeller.GetComponent<Collider2D>().enabled);
        Assert.Equal(PLAYBACK_STATE.PLAYING, Copter());
        Assert.True(BoosterHandler.prizeMagnet && GameObject.Find("Prize Magnet").GetComponent<Collider2D>().enabled);
        // Expected values with each booster held once: speed 1.3, glide 1.3, downforce 1.2,
        // landing 1.4, level trip 1.1 and damage reducer 2.
        Assert.Equal(new float[] { 1.3f, 1.3f, 1.2f, 1.4f, 1.1f, 2f }, new float[] { BoosterHandler.speedBoost,
            BoosterHandler.glideBoost, BoosterHandler.downforceBoost, BoosterHandler.landingBoost,
            BoosterHandler.levelTripMultiplier, BoosterHandler.damageReducer });
        // ten icons closer together to fit the panel's 120 units
        Assert.Equal(-60f, Icons()[0].localPosition.x, 3);
        // The first icon at −60 and the tenth at 48 give a step of (48 + 60) / 9 = 12 units, so
        // the row spans 108 of the panel's 120.
        Assert.Equal(48f, Icons()[9].localPosition.x, 3);
    }

    [Fact]
    public void TimedBoostersEndAfterTheirTimeAndTheirIconsGo()
    {
        CollectBooster(Enums.BoosterItems.BoosterOneShot);
        CollectBooster(Enums.BoosterItems.FlyingOneShot);
        CollectBooster(Enums.BoosterItems.ImmortalityOneShot);
        CollectBooster(Enums.BoosterItems.SpeedBonus);

        // By 1.5 s the short boost has ended and its icon has gone, the others keeping their
        // order.
        Program.Command("wait 1.5");
        Assert.False(BoosterHandler.boosterShortTerm);
        Assert.Equal(new string[] { "FlyingOneShot", "ImmortalityOneShot", "SpeedBonus" }, IconNames());

        // At 10.5 s in all, flying and immortality are over too, and the propeller and its copter
        // sound stop. SpeedBonus, which stays, moves into the first slot at −60.
        Program.Command("wait 9");
        Assert.False(BoosterHandler.flyingShortTerm || BoosterHandler.immortalityShortTerm);
        Assert.False(UnityEngine.Object.FindObjectOfType<Propeller>().GetComponent<Animator>().GetBool("Play"));
        Assert.Equal(PLAYBACK_STATE.STOPPED, Copter());
        Assert.Equal(new string[] { "SpeedBonus" }, IconNames());
        Assert.Equal(-60f, Icons()[0].localPosition.x, 3);
    }

    [Fact]
    public void BoosterValuesResetWhenTheCarGoesWithItsRun()
    {
        CollectBooster(Enums.BoosterItems.SpeedBonus);
        CollectBooster(Enums.BoosterItems.PrizePicker);
        CollectBooster(Enums.BoosterItems.DamageReducer);
        CollectBooster(Enums.BoosterItems.LevelTripBonus);
        CollectBooster(Enums.BoosterItems.FlyingOneShot);
        // Up to ten 70-point hits kill the car; continue and restart begin a new run. Every
        // booster value is then back at 1 or 0 and the icon row is empty.
        for (int i = 0; i < 10 && !GameManager.IsDead; i++)
            Program.Command("hit 70");

        Program.Command("continue");
        Program.Command("restart");

        Assert.Equal(new float[] { 1f, 1f, 0f }, new float[] { BoosterHandler.speedBoost, BoosterHandler.levelTripMultiplier, BoosterHandler.damageReducer });
        Assert.False(BoosterHandler.prizeMagnet || BoosterHandler.flyingShortTerm);
        Assert.Empty(Icons());
    }

    [Fact]
    public void ToolboxRepairsTheVitalPartsByTheLevelsToolFixValue()
    {
        // Only vital parts are tracked, the ones the toolbox is expected to repair.
        CarPartsBreaker[] parts = Car.instance.GetComponentsInChildren<CarPartsBreaker>().Where(part => part.VitalPart).ToArray();
        EccuGenerator.instance.ToolFixValue = 20;
        // A 40-point hit leaves every vital part under 80, so each expected value, health plus 20,
        // stays under 100. For example, a part at 60 should read 80, and the second touch must add
        // nothing.
        Program.Command("hit 40");
        float[] damaged = parts.Select(part => part.Health).ToArray();

        Program.Command("touch Toolbox");
        Program.Command("touch Toolbox");

        Assert.True(damaged.All(health => health < 80));
        Assert.Equal(damaged.Select(health => health + 20), parts.Select(part => part.Health));
        Assert.Single(GameObject.Find("Feedbacks Panel/Left/Animator").GetComponent<Animator>().Triggers, "Repair");
    }

    [Fact]
    public void ParachutesShrinkAwayWhenTheBoxLandsOrIsCollected()
    {
        GameObject[] chutes = new string[] { "Prize Box", "Booster Box", "Toolbox" }.Select(box => GameObject.Find(box).GetComponent<CollectableBox>().Parachute).ToArray();
        // the prize and booster boxes fell onto the road as the run began, the toolbox waiting at
        // the start; then, the boxes no longer sent ahead, the booster box is dropped again and
        // lies still, and the toolbox, its chute put back, is collected
        Assert.All(chutes.Take(2), chute => Assert.False(chute.activeSelf));
        // CancelInvoke stops each box's scheduled returns, so no box is sent ahead again during
        // the checks.
        foreach (ReusableBox root in UnityEngine.Object.FindObjectsOfType<ReusableBox>())
            root.CancelInvoke();
        GameObject.Find("Booster Box").GetComponent<Boosterbox>().Reset();
        // Zero gravity keeps the re-dropped booster box hanging, so at 0.1 s its chute stays full
        // size while the collected toolbox's chute has begun to shrink.
        GameObject.Find("Booster Box").GetComponent<Rigidbody2D>().gravityScale = 0;
        // The booster box's chute is reset through the same ToolboxParachute component as the
        // toolbox's.
        chutes[1].GetComponent<ToolboxParachute>().Reset();
        chutes[2].GetComponent<ToolboxParachute>().Reset();
        Program.Command("touch Toolbox");
        Program.Command("wait 0.1");

        Assert.True(chutes[1].activeSelf && chutes[1].transform.localScale.y == 1);
        Assert.True(chutes[2].activeSelf && chutes[2].transform.localScale.y < 1);

        Program.Command("wait 1.5");
        Assert.All(chutes, chute => Assert.False(chute.activeSelf));
        // After 1.5 s more every chute is expected off and shrunk below a fifth of its height.
        Assert.All(chutes, chute => Assert.True(chute.transform.localScale.y < 0.2f));
    }

    [Fact]
    public void ParachuteStaysOnItsBoxVanishesOnTheCarAndResetsToItsStart()
    {
        GameObject chute = GameObject.Find("Toolbox").GetComponent<Toolbox>().Parachute;
        chute.GetComponent<ToolboxParachute>().Reset();
        Program.Command("wait 1");
        // After a second on its box the chute keeps a local x of 0, so it has not drifted
        // sideways.
        Assert.Equal(0, chute.transform.localPosition.x, 3);

        ParticleSystem bling = chute.GetComponentInChildren<ParticleSystem>();
        // Touching the chute itself turns it off at once with its height restored to 1. The burst,
        // found under the chute before, must now play on an object that is still active.
        Program.Command("touch Toolbox/Parachute");
        Assert.False(chute.activeSelf);
        Assert.Equal(1f, chute.transform.localScale.y);
        // its burst plays where the chute was, on an object still on
        Assert.True(bling.isPlaying && bling.gameObject.activeInHierarchy);

        chute.GetComponent<ToolboxParachute>().Reset();
        // Reset brings back what the touch turned off: the chute active, its collider on and its
        // physics not kinematic.
        Assert.True(chute.activeSelf && chute.GetComponent<Collider2D>().enabled && !chute.GetComponent<Rigidbody2D>().isKinematic);
        // back where the level puts it on its box
        Assert.Equal(new Vector3(0, 1.5f, 0), chute.transform.localPosition);
    }

    [Fact]
    public void PrizeMagnetPullsABoxThatMeetsItsAreaOnlyWhileActive()
    {
        GameObject box = GameObject.Find("Prize Box");
        Vector3 start = box.transform.position;
        // Without the PrizePicker booster, a second after the magnet touch the box has not moved.
        Program.Command("touch Prize Box with Prize Magnet");
        Program.Command("wait 1");
        Assert.Equal(start, box.transform.position);

        CollectBooster(Enums.BoosterItems.PrizePicker);
        // With the booster, three seconds bring the box within one unit of the magnet. The pack
        // count stays 0, so being pulled does not collect it.
        Program.Command("touch Prize Box with Prize Magnet");
        Program.Command("wait 3");

        Assert.True(Vector3.Distance(GameObject.Find("Prize Magnet").transform.position, box.transform.position) < 1);
        Assert.Equal(0, PlayerProgression.PacketCount);
    }

    [Fact]
    public void TimedBoosterCollectedAgainKeepsOneIconAndStartsItsTimeAnew()
    {
        // Collected at 0 s and again at 5 s, immortality is still on at 12 s. A single pickup was
        // over by 10.5 s in the timed test, so the timer restarted. At 15.5 s, 10.5 s after the
        // second pickup, it has ended, and only one icon ever showed.
        CollectBooster(Enums.BoosterItems.ImmortalityOneShot);
        Program.Command("wait 5");
        CollectBooster(Enums.BoosterItems.ImmortalityOneShot);
        Program.Command("wait 7");

        Assert.True(BoosterHandler.immortalityShortTerm);
        Assert.Equal(new string[] { "ImmortalityOneShot" }, IconNames());
        Program.Command("wait 3.5");
        Assert.False(BoosterHandler.immortalityShortTerm);
        Assert.Empty(Icons());
    }

    [Fact]
    public void FlightEndsWhenThePropellerMeetsTheRoad()
    {
        CollectBooster(Enums.BoosterItems.FlyingOneShot);
        Propeller propeller = UnityEngine.Object.FindObjectOfType<Propeller>();

        // The terrain trigger is sent straight to the propeller; half a second later flight, its
        // collider, its sound and its icon are expected gone.
        propeller.SendMessage("OnTriggerEnter2D", GameObject.FindGameObjectWithTag("terrain").GetComponent<Collider2D>());
        Program.Command("wait 0.5");

        Assert.False(BoosterHandler.flyingShortTerm || propeller.GetComponent<Collider2D>().enabled);
        Assert.Equal(PLAYBACK_STATE.STOPPED, Copter());
        Assert.Empty(Icons());
    }

    [Fact]
    public void DamageReducerStopsGrowingOnceAtFifteen()
    {
        // Ten pickups are expected to leave the reducer at 16, where one pickup in the ten-booster
        // test gave 2.
        for (int i = 0; i < 10; i++)
            CollectBooster(Enums.BoosterItems.DamageReducer);

        Assert.Equal(16f, BoosterHandler.damageReducer);
    }
}
