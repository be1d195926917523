/*
 * Localized texts, the error screen, the displays and the small components the game's scenes use,
 * where the scene and the level hold them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenPartsTests : GameSession
{
    [Fact]
    public void VehicleNamesShowTheirKeysTextInTheUiTextFirst()
    {
        // English is the language at start; the names come from the Text components, and the
        // TextMesh on the same object stays empty.
        Assert.Equal("en", BellariaUtils.GetLanguageString());
        string[] names = new string[] { "First", "Second", "Third", "Fourth" }.Select(v => GameObject.Find(v + "/Name Text").GetComponent<Text>().text).ToArray();
        Assert.Equal(new string[] { "Interceptor", "Monster Truck", "Sports Car", "Rally Car" }, names);
        Assert.Equal(string.Empty, GameObject.Find("First/Name Text").GetComponent<TextMesh>().text);

        // With true as the second argument, the translated text is shown in upper case.
        GameObject.Find("First/Name Text").GetComponent<Translatable>().ChangeText("Vehicle.Second", true);
        Assert.Equal("MONSTER TRUCK", GameObject.Find("First/Name Text").GetComponent<Text>().text);
        // GetTranslation returns the key's plain text; the second argument doesn't change it here.
        Assert.Equal("Sports Car", Translatable.GetTranslation("Vehicle.Third", "5"));
    }

    [Fact]
    public void LanguageIsChosenOnceAndAStoredOneKept()
    {
        // The UI culture is saved here and restored in finally, so the en-US setting doesn't reach
        // later tests.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            // A stored de survives a relaunch under an en-US culture, so the stored choice wins
            // over the system one.
            BellariaUtils.SetLanguage("de");
            Relaunch();
            Assert.Equal("de", BellariaUtils.GetLanguageString());
            // After the stored language is cleared, Init alone leaves it empty rather than
            // choosing one from the culture.
            BellariaUtils.SetLanguage(string.Empty);
            Translatable.Init();
            Assert.Equal(string.Empty, BellariaUtils.GetLanguageString());
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void ErrorScreenShowsALoggedErrorUntilClosed()
    {
        // One frame after a logged error, the last GUI text shows the message under Error:
        // followed by an Info: section; the Close button appears a frame later.
        Debug.LogError("engine on fire");
        Program.Step(1);
        Assert.StartsWith("Error:\nengine on fire\n\nInfo:\n", Host.GUITexts.Last());
        Program.Step(1);
        Assert.Contains("Close", Host.GUITexts);
        // Setting GUIClick presses the button with that label; two frames later nothing is drawn.
        Host.GUIClick = "Close";
        Program.Step(2);
        Assert.Empty(Host.GUITexts);
    }

    [Fact]
    public void SaveThatWontDecryptShowsOnTheErrorScreen()
    {
        // Quitting first and then writing SAVE_DATA means the next launch reads this string, and
        // its error text ends with the No info line.
        Program.Quit();
        PlayerPrefs.SetString("SAVE_DATA", "not a save");
        Launch();
        Program.Step(1);
        Assert.Contains(Host.GUITexts, t => t.StartsWith("Error:\n") && t.EndsWith("Info:\nNo info"));
    }

    [Fact]
    public void FpsDisplaysCountFrames()
    {
        Program.Command("wait 1");
        // After one second the instant counter reads 60, and the average, parsed after its AVGFPS
        // prefix with the invariant culture, lies from 50 to 60.
        Assert.Equal("FPS 60", GameObject.Find("GUI/FPS").GetComponent<GUIText>().text);
        string average = GameObject.Find("GUI/FPS2").GetComponent<GUIText>().text;
        Assert.InRange(float.Parse(average.Substring("AVGFPS ".Length), CultureInfo.InvariantCulture), 50f, 60f);
    }

    [Fact]
    public void DebugDisplayShowsTheCarsHealthLine()
    {
        Program.Command("play");
        Program.Command("wait 3");
        // After two hits, the debug text includes the Motor: line.
        Program.Command("hit 70");
        Program.Command("hit 70");
        Assert.Contains("Motor:", GameObject.Find("GUI/DEBUG").GetComponent<GUIText>().text);
    }

    [Fact]
    public void NotificationBoxHidesAfterThreeSeconds()
    {
        NotificationBox notification = GameObject.Find("Main Camera").GetComponentInChildren<NotificationBox>(true);
        notification.ShowNotification("New car", "Monster Truck");
        // The box is still shown at 2.9 seconds and gone by 3.1, which brackets its three second
        // display time.
        Program.Command("wait 2.9");
        Assert.True(notification.gameObject.activeSelf);
        Assert.Equal("Monster Truck", notification.Description.text);
        Program.Command("wait 0.2");
        Assert.False(notification.gameObject.activeSelf);
    }

    [Fact]
    public void DialogueTextGoesToTheDialogLabel()
    {
        UIManagerGame.instance.SetDialogueText("Hold on!");
        Assert.Equal("Hold on!", GameObject.Find("Dialog Text").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void TutorialsForLevelOnePlayersAreTheFirstTwo()
    {
        // A level one player, set before play, only gets the first two tutorials.
        UIManagerGame.playerLevel = 1;
        Program.Command("play");
        Tutorials tutorials = Object.FindObjectOfType<Tutorials>();
        for (int i = 0; i < 20; i++)
            tutorials.showTutorial();
        // Twenty calls after play leave 21 cards under the spot, so one was already shown when
        // play started.
        Assert.Equal(21, tutorials.spot.childCount);
        foreach (Transform card in tutorials.spot)
            Assert.True(card.name.StartsWith("Tutorial 0") || card.name.StartsWith("Tutorial 1"), card.name);
    }

    [Fact]
    public void SkyGradientColoursAUiMeshVerticallyOrHorizontally()
    {
        Gradient gradient = Object.FindObjectOfType<Gradient>();
        List<UIVertex> mesh = new List<UIVertex>();
        // The three corners are bottom left, top left and top right of a 20 by 10 area.
        foreach (Vector3 corner in new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 10, 0), new Vector3(20, 10, 0) })
            mesh.Add(new UIVertex { position = corner });
        gradient.ModifyMesh(new VertexHelper(mesh));
        // Vertically the red channel follows y, 0 at the bottom and 255 at height 10; horizontally
        // it follows x, so only the corner at x 20 gets 255. The colours are read from the list
        // itself, so ModifyMesh writes into it.
        Assert.Equal(new byte[] { 0, 255, 255 }, mesh.Select(v => v.color.r));
        gradient.GradientType = Gradient.Type.Horizontal;
        gradient.ModifyMesh(new VertexHelper(mesh));
        Assert.Equal(new byte[] { 0, 0, 255 }, mesh.Select(v => v.color.r));
    }

    [Fact]
    public void BuildingsLoopUnderTheMovingCameraOnTheirLayer()
    {
        Program.Command("play");
        Program.Command("wait 3");
        Transform camera = GameObject.Find("Main Camera").transform;
        SpriteRenderer[] tiles = GameObject.Find("Buildings").GetComponentsInChildren<SpriteRenderer>();
        float[] xs = tiles.Select(r => r.transform.position.x).OrderBy(x => x).ToArray();
        // The building tiles must span the camera: the first lies 10 or more to its left and the
        // third reaches past it, as with the camera at 112 and tiles at 100, 110 and 120.
        Assert.True(camera.position.x > 100 && xs[0] <= camera.position.x - 10 && xs[2] + 10 > camera.position.x, camera.position.x + ": " + string.Join(" ", xs));
        // The first and third tiles are 20 apart, to three decimals.
        Assert.Equal(20, xs[2] - xs[0], 3);
        // Buildings draw on the layer behind the road.
        Assert.Equal("StuffBehindRoad", tiles[0].sortingLayerName);
    }

    [Fact]
    public void HillsMoveByHalfTheCameraStep()
    {
        Program.Command("play");
        ParallaxObject hills = Object.FindObjectOfType<ParallaxObject>();
        float camera = SmoothCamera2D.instance.oldCameraPosition.x, start = hills.transform.position.x;
        Program.Command("wait 1");
        Assert.True(SmoothCamera2D.instance.oldCameraPosition.x - camera > 5);
        // Hills move half as far as the camera, to two decimals: a camera step of 30 moves them
        // 15. The camera must move more than 5, so the check has a real step to compare.
        Assert.Equal((SmoothCamera2D.instance.oldCameraPosition.x - camera) / 2, hills.transform.position.x - start, 2);
    }

    [Fact]
    public void HilightPulses()
    {
        Hilight hilight = Object.FindObjectOfType<Hilight>();
        List<float> sizes = new List<float>();
        // Records the scale over 180 frames; after its smallest value, below 0.52, it must rise
        // above 0.98, so one full shrink and grow is seen.
        for (int i = 0; i < 180; i++)
        {
            Program.Step(1);
            sizes.Add(hilight.transform.localScale.x);
        }
        int smallest = sizes.IndexOf(sizes.Min());
        Assert.True(sizes[smallest] < 0.52f && sizes.Skip(smallest).Max() > 0.98f);
    }

    [Fact]
    public void FlyingCarPartsScaleInFromTheirInitialScale()
    {
        Program.Command("play");
        Program.Command("wait 4");
        Program.Command("touch Tornado");
        ScaleInDuringFlying part = GameObject.Find("FlyingCarPartsPool").GetComponentInChildren<ScaleInDuringFlying>();
        // Right after the tornado touch the part is small, under 0.25; one second later it has
        // grown to about 1.1.
        Assert.True(part.transform.localScale.x < 0.25f);
        Program.Command("wait 1");
        Assert.Equal(1.1f, part.transform.localScale.x, 1);
    }

    [Fact]
    public void JumpScoreGrowsWhilePlayingAndResetsOnStop()
    {
        ScoreEffect effect = Object.FindObjectOfType<ScoreEffect>();
        effect.Play();
        Program.Command("wait 1");
        // One second of playing grows the effect to about 1.5, and Stop returns it to exactly 1.
        Assert.Equal(1.5f, effect.transform.localScale.x, 1);
        effect.Stop();
        Assert.Equal(1f, effect.transform.localScale.x);
    }

    [Fact]
    public void MenuParticlesRunWhilePaused()
    {
        Program.Command("play");
        Program.Command("pause");
        ParticleSystem particles = GameObject.Find("Menu Particles").GetComponent<ParticleSystem>();
        float start = particles.time;
        Program.Command("wait 1");
        // Pausing sets the time scale to 0, yet the particles advance about one second in a second
        // of waiting, so they run on unscaled time.
        Assert.Equal(1f, particles.time - start, 1);
    }

    [Fact]
    public void DriversHeadPlaysItsHitParticleOncePerSecond()
    {
        Program.Command("play");
        Program.Command("wait 3");
        Program.Command("hit 70");
        HeadCollision head = Object.FindObjectOfType<HeadCollision>();
        // The hit particle draws in front of other objects and plays right after the hit;
        // stillTouching clears within one second.
        Assert.Equal("FrontOfStuff", head.hitParticle.GetComponent<Renderer>().sortingLayerName);
        Assert.True(head.hitParticle.GetComponent<ParticleSystem>().isPlaying && head.stillTouching);
        Program.Command("wait 1");
        Assert.False(head.stillTouching);
    }

    [Fact]
    public void PropellerEndsTheFlightOnTheGround()
    {
        Program.Command("play");
        // Starting a flight enables the propeller collider. Calling its trigger handler directly
        // with a terrain collider, without physics, ends the short flight and disables the
        // collider again.
        BoosterHandler.flyToMoon(10);
        Collider2D propeller = Propeller.instance.GetComponent<Collider2D>();
        Assert.True(propeller.enabled);
        Propeller.instance.OnTriggerEnter2D(GameObject.FindGameObjectWithTag("terrain").GetComponent<Collider2D>());
        Assert.False(BoosterHandler.flyingShortTerm);
        Assert.False(propeller.enabled);
    }

    [Fact]
    public void ArsedropperKeysAddDistanceAndPacksAndClicksDropAnArseThatGoesAfterAHit()
    {
        Program.Command("play");
        arsedropper dropper = Object.FindObjectOfType<arsedropper>();
        Assert.False(Car.instance.CAR_DEBUG);
        // The car's debug flag is off, so the dropper is turned on through its own switch.
        dropper.DropSomeArses = true;
        float meters = CarInfo.metersTravelled;
        int packs = PlayerProgression.PacketCount;
        // One frame with keys 5 and G released and the mouse down at the screen centre. The
        // distance jumps by 500 metres, plus up to 1 from that frame's driving, and the packet
        // count rises by 5. An arse appears at the camera's x and y with z 0.
        Host.KeysUp.Add(KeyCode.Alpha5);
        Host.KeysUp.Add(KeyCode.G);
        Host.MouseDown = true;
        Host.MousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Vector3 center = Camera.main.transform.position;
        Program.Step(1);
        Assert.InRange(CarInfo.metersTravelled - meters, 500f, 501f);
        Assert.Equal(packs + 5, PlayerProgression.PacketCount);
        GameObject arse = GameObject.Find("Arse(Clone)");
        Assert.Equal(new Vector3(center.x, center.y, 0), arse.transform.position);

        // After a touch, the arse stays for at least 2.5 seconds and is gone by 3.5.
        Program.Command("touch Arse");
        Program.Command("wait 2.5");
        Assert.True(arse != null);
        Program.Command("wait 1");
        Assert.True(arse == null);
    }
}
