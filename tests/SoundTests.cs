/*
 * Sound: the sound manager on the game manager reacting to the game's events through the FMOD
 * stand-in, as the scene builds it; events are read back from the stand-in's studio system.
 */
using System.Linq;
using FMOD.Studio;
using UnityEngine;
using Xunit;

public class SoundTests : GameSession
{
    /// <summary>
    /// Released instances are skipped and the newest match is taken, so a path created again after
    /// a release resolves to the live instance. Last throws if none is found.
    /// </summary>
    static EventInstance Event(string path)
    {
        return FMOD_StudioSystem.instance.events.Last(e => e.path == path && !e.released);
    }

    static float Value(string path, string parameter)
    {
        ParameterInstance p;
        // The value is read in two steps through out parameters: first the parameter instance,
        // then its value.
        Event(path).getParameter(parameter, out p);
        float value;
        p.getValue(out value);
        return value;
    }

    static PLAYBACK_STATE State(string path)
    {
        PLAYBACK_STATE state;
        Event(path).getPlaybackState(out state);
        return state;
    }

    static int Shots(string path)
    {
        // Counts the one-shot plays recorded with exactly this path. These sounds are checked here
        // rather than through the events list.
        return FMOD_StudioSystem.instance.oneShots.Count(s => s == path);
    }

    [Fact]
    public void MusicTransitionFollowsUiStateAndEpisode()
    {
        Assert.Equal(PLAYBACK_STATE.PLAYING, State("event:/Music/Music"));
        Program.Command("episode 1");
        Program.Command("play");
        // The music transition parameter is 0.15 while playing episode 1 and returns to 0 after
        // going home.
        Assert.Equal(0.15f, Value("event:/Music/Music", "transition"));
        Program.Command("pause");
        Program.Command("home");
        Assert.Equal(0f, Value("event:/Music/Music", "transition"));
    }

    [Fact]
    public void ButtonsClickButNotTheBrake()
    {
        Program.Command("packets");
        Assert.Equal(1, Shots("event:/UI/Click"));
        // Invoking the brake button's onClick adds no click, so the count stays at the one click
        // from the "packets" command.
        GameObject.Find("Braking Button").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Equal(1, Shots("event:/UI/Click"));
    }

    [Fact]
    public void EngineEventComesFromTheCarAndRevsWithSpeed()
    {
        Program.Command("play");
        string path = Car.instance.EngineSoundAsset.path;
        // Exactly one live event sits under "event:/Engines/", and the test reads it through the
        // path in the car's EngineSoundAsset.
        Assert.Single(FMOD_StudioSystem.instance.events, e => e.path.StartsWith("event:/Engines/") && !e.released);
        Assert.Equal(PLAYBACK_STATE.PLAYING, State(path));
        Program.Command("wait 1");
        float slow = Value(path, "rpm");
        Program.Command("wait 5");
        // The rpm after 1 s must be at least 0.2 and must be lower than the rpm after another 5 s.
        // The failure message prints both values.
        Assert.True(Value(path, "rpm") > slow && slow >= 0.2f, "rpm " + slow + " then " + Value(path, "rpm"));
    }

    [Fact]
    public void ImpactsFlamesAndExplosionSound()
    {
        Program.Command("play");
        Program.Command("wait 3");
        Program.Command("hit 40");
        Assert.True(Shots("event:/FX/MetalImpact") + Shots("event:/FX/WindShieldImpact") > 0);
        // The hits repeat until GameManager.IsDead, capped at 10 so the loop ends even if the car
        // survives.
        for (int i = 0; i < 10 && !GameManager.IsDead; i++)
            Program.Command("hit 70");
        Program.Command("wait 5");
        Assert.Equal(PLAYBACK_STATE.PLAYING, State("event:/FX/Flames"));
        Program.Command("hit 500");
        // Two large hits must give exactly one explosion shot, so the second hit must not play it
        // again.
        Program.Command("hit 500");
        Assert.Equal(1, Shots("event:/FX/Explosion"));
    }

    [Fact]
    public void PickupSounds()
    {
        Program.Command("play");
        Program.Command("wait 3");
        Program.Command("touch Prize Box");
        Assert.Equal(1, Shots("event:/FX/ItemCollect"));
    }

    [Fact]
    public void ScreechScrapeAndWindSound()
    {
        Program.Command("play");
        Program.Command("wait 1");
        Assert.Equal(PLAYBACK_STATE.PLAYING, State("event:/FX/Wind"));
        Assert.False(Event("event:/FX/TyreScreech").paused);
        GameObject body = Car.instance.transform.FindChild("Body").gameObject;
        // The collision is built against the object tagged "terrain", with its contact at the
        // body's position. SendMessage then calls the body's collision handlers directly.
        Collision2D road = new Collision2D(GameObject.FindGameObjectWithTag("terrain"), Vector2.zero, new ContactPoint2D(body.transform.position));
        body.SendMessage("OnCollisionStay2D", road);
        Assert.Equal(PLAYBACK_STATE.PLAYING, State("event:/FX/MetalScrape"));
        Assert.True(Value("event:/FX/MetalScrape", "speed") > 0);
        body.SendMessage("OnCollisionExit2D", road);
        // Leaving contact puts the scrape event in STOPPING rather than STOPPED, so it is stopped
        // with a fade-out rather than cut at once.
        Assert.Equal(PLAYBACK_STATE.STOPPING, State("event:/FX/MetalScrape"));

        Program.Command("brake");
        Program.Command("wait 1");
        // Braking pauses the tyre screech event instead of releasing it.
        Assert.True(Event("event:/FX/TyreScreech").paused);
    }

    [Fact]
    public void GiftCopterBoostAndPointCountSound()
    {
        // Five packets are set first so that the "open" command has a packet to open.
        PlayerProgression.PacketCount = 5;
        Program.Command("packets");
        Program.Command("open");
        Assert.Equal(PLAYBACK_STATE.PLAYING, State("event:/FX/PrizeTadaa"));
        Program.Command("close");
        Program.Command("play");
        BoosterHandler.flyToMoon(2);
        Assert.Equal(PLAYBACK_STATE.PLAYING, State("event:/FX/Copter"));
        Program.Command("wait 3");
        // The copter sound started by flyToMoon(2) must have stopped within three seconds.
        Assert.Equal(PLAYBACK_STATE.STOPPED, State("event:/FX/Copter"));
        BoosterHandler.Booster(3);
        Assert.Equal(1, Shots("event:/FX/Boost"));
        for (int i = 0; i < 10 && !GameManager.IsDead; i++)
            Program.Command("hit 70");
        // Continuing after the crash starts the point count, which must no longer be STOPPED one
        // second later.
        GameObject.Find("Tap To Continue Button").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Program.Command("wait 1");
        Assert.NotEqual(PLAYBACK_STATE.STOPPED, State("event:/FX/PointCount"));
    }

    [Fact]
    public void RallyCarsTurboBlowsOffWhenBrakingFast()
    {
        // Setting 30 packets on the fourth vehicle comes before "vehicle 4" selects it.
        PlayerProgression.Vehicles.First(v => v.GetID() == Enums.Vehicle.Fourth).PacketCount = 30;
        Program.Command("vehicle 4");
        Program.Command("play");
        Program.Command("wait 1");
        Assert.NotEqual(PLAYBACK_STATE.PLAYING, State("event:/FX/TurboPffft"));
        Program.Command("brake");
        Assert.Equal(PLAYBACK_STATE.PLAYING, State("event:/FX/TurboPffft"));
    }

    [Fact]
    public void NothingPlaysWithSfxOff()
    {
        Program.Command("tab Settings");
        Program.Command("sfx");
        Program.Command("close");
        // The baseline is taken after SFX is turned off. The final check compares it with the
        // total count of one-shots of any path, so nothing new may be recorded, not even the play
        // button's click.
        int clicks = Shots("event:/UI/Click");
        Program.Command("play");
        Program.Command("wait 3");
        Program.Command("touch Prize Box");
        Program.Command("hit 70");
        Assert.Equal(clicks, FMOD_StudioSystem.instance.oneShots.Count);
    }

    [Fact]
    public void MusicSwitchStopsTheMusicAndIsKeptOnTheNextLaunch()
    {
        Program.Command("tab Settings");
        Program.Command("music");
        Assert.Equal(PLAYBACK_STATE.STOPPED, State("event:/Music/Music"));
        Relaunch();
        Program.Command("play");
        // With music saved off, starting play leaves the music stopped and its transition
        // parameter at 0.
        Assert.Equal(PLAYBACK_STATE.STOPPED, State("event:/Music/Music"));
        Assert.Equal(0f, Value("event:/Music/Music", "transition"));
        Program.Command("pause");
        Program.Command("home");
        Program.Command("tab Settings");
        Program.Command("music");
        Assert.Equal(PLAYBACK_STATE.PLAYING, State("event:/Music/Music"));
    }

    [Fact]
    public void PausePausesAndResumeResumes()
    {
        Program.Command("play");
        Program.Command("pause");
        // Pause pauses the music event, and resume unpauses both the music and the car's engine
        // event.
        Assert.True(Event("event:/Music/Music").paused);
        Program.Command("resume");
        Assert.False(Event("event:/Music/Music").paused);
        Assert.False(Event(Car.instance.EngineSoundAsset.path).paused);
    }
}
