/*
 * Localized texts, the error screen, the displays and the small components the game's scenes use.
 * Where the host's scene holds no such object, the test adds it as a scene would.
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
    public void LabelShowsItsKeysTextInTheUiTextFirst()
    {
        Assert.Equal("en", BellariaUtils.GetLanguageString());
        GameObject label = new GameObject("Label", typeof(TextMesh), typeof(Text));
        label.SetActive(false);
        label.AddComponent<Translatable>().Key = "Vehicle.First";
        label.SetActive(true);
        Assert.Equal("Interceptor", label.GetComponent<Text>().text);
        Assert.Equal(string.Empty, label.GetComponent<TextMesh>().text);

        label.GetComponent<Translatable>().ChangeText("Vehicle.Second", true);
        Assert.Equal("MONSTER TRUCK", label.GetComponent<Text>().text);
        Assert.Equal("RALLY CAR", Translatable.GetTranslation("Vehicle.Fourth", true));
        Assert.Equal("Sports Car", Translatable.GetTranslation("Vehicle.Third", "5"));
    }

    [Fact]
    public void LanguageIsChosenOnceAndAStoredOneKept()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            BellariaUtils.SetLanguage("de");
            Relaunch();
            Assert.Equal("de", BellariaUtils.GetLanguageString());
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
        Debug.LogError("engine on fire");
        Program.Step(1);
        Assert.StartsWith("Error:\nengine on fire\n\nInfo:\n", Host.GUITexts.Last());
        Program.Step(1);
        Assert.Contains("Close", Host.GUITexts);
        Host.GUIClick = "Close";
        Program.Step(2);
        Assert.Empty(Host.GUITexts);
    }

    [Fact]
    public void SaveThatWontDecryptShowsOnTheErrorScreen()
    {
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
        Assert.Equal("FPS 60", GameObject.Find("GUI/FPS").GetComponent<GUIText>().text);
        string average = GameObject.Find("GUI/FPS2").GetComponent<GUIText>().text;
        Assert.InRange(float.Parse(average.Substring("AVGFPS ".Length), CultureInfo.InvariantCulture), 50f, 60f);
    }

    [Fact]
    public void DebugDisplayShowsTheCarsHealthLine()
    {
        Program.Command("play");
        GameObject debug = new GameObject("DEBUG");
        debug.transform.SetParent(GameObject.Find("GUI").transform, false);
        debug.AddComponent<GUIText>();
        debug.AddComponent<HUDDEBUG>();
        Program.Command("wait 3");
        Program.Command("hit 70");
        Program.Command("hit 70");
        Assert.Contains("Motor:", debug.GetComponent<GUIText>().text);
    }

    [Fact]
    public void NotificationBoxHidesAfterThreeSeconds()
    {
        GameObject box = new GameObject("Notification Box");
        NotificationBox notification = box.AddComponent<NotificationBox>();
        notification.Header = new GameObject("Header").AddComponent<TextMesh>();
        notification.Description = new GameObject("Description").AddComponent<TextMesh>();
        box.SetActive(false);
        notification.ShowNotification("New car", "Monster Truck");
        Program.Command("wait 2.9");
        Assert.True(box.activeSelf);
        Assert.Equal("Monster Truck", notification.Description.text);
        Program.Command("wait 0.2");
        Assert.False(box.activeSelf);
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
        UIManagerGame.playerLevel = 1;
        Program.Command("play");
        GameObject tutorial = new GameObject("Tutorials");
        Tutorials tutorials = tutorial.AddComponent<Tutorials>();
        tutorials.spot = new GameObject("Spot").AddComponent<RectTransform>();
        tutorials.tutorials = Enumerable.Range(0, 8).Select(i => Host.Asset(null, new GameObject("Tutorial " + i))).ToArray();
        tutorials.easterEggs = new GameObject[] { Host.Asset(null, new GameObject("Egg")) };
        new GameObject("Animator").AddComponent<Animator>().transform.SetParent(tutorial.transform, false);
        Program.Step(1);
        for (int i = 0; i < 20; i++)
            tutorials.showTutorial();
        Assert.Equal(21, tutorials.spot.childCount);
        foreach (Transform card in tutorials.spot)
            Assert.True(card.name.StartsWith("Tutorial 0") || card.name.StartsWith("Tutorial 1"), card.name);
    }

    [Fact]
    public void GradientColoursAUiMeshVerticallyOrHorizontally()
    {
        Gradient gradient = new GameObject("Title", typeof(Text)).AddComponent<Gradient>();
        List<UIVertex> mesh = new List<UIVertex>();
        foreach (Vector3 corner in new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 10, 0), new Vector3(20, 10, 0) })
            mesh.Add(new UIVertex { position = corner });
        gradient.ModifyMesh(new VertexHelper(mesh));
        Assert.Equal(new byte[] { 0, 255, 255 }, mesh.Select(v => v.color.r));
        gradient.GradientType = Gradient.Type.Horizontal;
        gradient.ModifyMesh(new VertexHelper(mesh));
        Assert.Equal(new byte[] { 0, 0, 255 }, mesh.Select(v => v.color.r));
    }

    [Fact]
    public void LoopObjectKeepsItsTilesUnderTheMovingCamera()
    {
        Program.Command("play");
        Transform camera = GameObject.Find("Main Camera").transform;
        GameObject row = new GameObject("Background");
        row.SetActive(false);
        row.AddComponent<LoopObject>();
        for (int i = 0; i < 3; i++)
        {
            GameObject tile = new GameObject("Tile " + i);
            tile.transform.SetParent(row.transform, false);
            tile.transform.position = new Vector3(camera.position.x - 5 + 10 * i, 0, 0);
            tile.AddComponent<SpriteRenderer>().sprite = new Sprite { size = new Vector2(10, 10) };
        }
        row.SetActive(true);
        Program.Command("wait 3");
        float[] xs = row.GetComponentsInChildren<SpriteRenderer>().Select(r => r.transform.position.x).OrderBy(x => x).ToArray();
        Assert.True(camera.position.x > 40 && xs[0] <= camera.position.x - 10 && xs[2] + 10 > camera.position.x, camera.position.x + ": " + string.Join(" ", xs));
        Assert.Equal(20, xs[2] - xs[0], 3);
    }

    [Fact]
    public void ParallaxLayerMovesByItsShareOfTheCameraStep()
    {
        Program.Command("play");
        ParallaxObject layer = new GameObject("Hills").AddComponent<ParallaxObject>();
        layer.MoveSpeedX = 0.5f;
        Program.Step(1);
        float camera = SmoothCamera2D.instance.oldCameraPosition.x, start = layer.transform.position.x;
        Program.Command("wait 1");
        Assert.True(SmoothCamera2D.instance.oldCameraPosition.x - camera > 5);
        Assert.Equal((SmoothCamera2D.instance.oldCameraPosition.x - camera) / 2, layer.transform.position.x - start, 2);
    }

    [Fact]
    public void SpriteLayerSetterSortsTheRenderer()
    {
        GameObject sign = new GameObject("Sign");
        sign.AddComponent<SpriteRenderer>();
        SpriteLayerSetter setter = sign.AddComponent<SpriteLayerSetter>();
        setter.SpriteLayer = Enums.SpriteLayer.StuffFrontOfRoad;
        setter.SortingNumber = 3;
        Program.Step(1);
        Assert.Equal("StuffFrontOfRoad", sign.GetComponent<SpriteRenderer>().sortingLayerName);
        Assert.Equal(3, sign.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void HilightPulses()
    {
        Hilight hilight = new GameObject("New!").AddComponent<Hilight>();
        hilight.MinSize = 0.5f;
        hilight.MaxSize = 1f;
        List<float> sizes = new List<float>();
        for (int i = 0; i < 180; i++)
        {
            Program.Step(1);
            sizes.Add(hilight.transform.localScale.x);
        }
        int smallest = sizes.IndexOf(sizes.Min());
        Assert.True(sizes[smallest] < 0.52f && sizes.Skip(smallest).Max() > 0.98f);
    }

    [Fact]
    public void ScaleInDuringFlyingGrowsFromItsInitialScale()
    {
        ScaleInDuringFlying scale = new GameObject("Flying Part").AddComponent<ScaleInDuringFlying>();
        Program.Command("wait 1");
        Assert.Equal(1.1f, scale.transform.localScale.x, 1);
        scale.gameObject.SetActive(false);
        scale.gameObject.SetActive(true);
        Assert.Equal(0.2f, scale.transform.localScale.x, 3);
    }

    [Fact]
    public void ScoreEffectGrowsWhilePlayingAndResetsOnStop()
    {
        ScoreEffect effect = new GameObject("Score").AddComponent<ScoreEffect>();
        Program.Step(1);
        effect.Play();
        Program.Command("wait 1");
        Assert.Equal(1.5f, effect.transform.localScale.x, 1);
        effect.Stop();
        Assert.Equal(1f, effect.transform.localScale.x);
    }

    [Fact]
    public void ParticaleAnimatorRunsItsParticlesWhilePaused()
    {
        Program.Command("play");
        GameObject smoke = new GameObject("Menu Smoke", typeof(ParticleSystem));
        smoke.AddComponent<ParticaleAnimator>();
        Program.Command("pause");
        Program.Command("wait 1");
        Assert.Equal(1f, smoke.GetComponent<ParticleSystem>().time, 1);
    }

    [Fact]
    public void HeadCollisionPlaysItsHitParticleOncePerSecond()
    {
        HeadCollision head = GameObject.Find("Player Character").AddComponent<HeadCollision>();
        head.hitParticle = new GameObject("Head Hit", typeof(ParticleSystem), typeof(Renderer));
        Program.Step(1);
        Assert.Equal("FrontOfStuff", head.hitParticle.GetComponent<Renderer>().sortingLayerName);
        head.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("New Terrain2D"), Vector2.zero, new ContactPoint2D(new Vector3(3, 4, 0))));
        Assert.True(head.hitParticle.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(new Vector3(3, 4, 0), head.hitParticle.transform.position);
        Program.Command("wait 1.1");
        Assert.False(head.stillTouching);
    }

    [Fact]
    public void PropellerEndsTheFlightOnTheGround()
    {
        Program.Command("play");
        BoosterHandler.flyToMoon(10);
        Collider2D propeller = Propeller.instance.GetComponent<Collider2D>();
        Assert.True(propeller.enabled);
        Propeller.instance.OnTriggerEnter2D(GameObject.FindGameObjectWithTag("terrain").GetComponent<Collider2D>());
        Assert.False(BoosterHandler.flyingShortTerm);
        Assert.False(propeller.enabled);
    }

    [Fact]
    public void ArsedropperKeysAddDistanceAndPacksAndClicksDrop()
    {
        Program.Command("play");
        GameObject dropper = new GameObject("Dropper");
        dropper.SetActive(false);
        arsedropper arses = dropper.AddComponent<arsedropper>();
        arses.DropSomeArses = true;
        arses.arseprefab = Host.Asset(null, new GameObject("Arse"));
        dropper.SetActive(true);
        float meters = CarInfo.metersTravelled;
        int packs = PlayerProgression.PacketCount;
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
    }
}
