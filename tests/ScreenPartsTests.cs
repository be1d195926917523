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
    static GameObject Sprite(string name, float x, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<SpriteRenderer>().sprite = Resources.FindObjectsOfTypeAll<SpriteRenderer>().First(r => r.sprite != null).sprite;
        return go;
    }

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
}
