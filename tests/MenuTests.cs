/*
 * Tests the two swipe menus, for episodes and vehicles, with their select buttons and the hall of
 * fame. Menu returns a panel's SwipeScrollSnapMenu, whose partitions are the buttons, 100 units
 * apart. Partition 0 is the random pick and partition n is pick index n - 1, so vehicle 4 is index
 * 3 and sits at content y 400. Label, Locked and HighscoreTriggers read a button's text, its lock
 * icon and how many Highscore triggers the menu animator has taken. Several tests change
 * progression or the selection and then Relaunch to see it saved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameSession
{
    private static SwipeScrollSnapMenu Menu(bool episodes)
    {
        GameObject panel = episodes ? UIManagerGame.instance.episodesPanel : UIManagerGame.instance.vehiclesPanel;
        return panel.GetComponent<SwipeScrollSnapMenu>();
    }

    private static string Label(Transform button, string name)
    {
        return button.FindChild(name).GetComponent<Text>().text;
    }

    private static bool Locked(Transform button)
    {
        return button.FindChild("Lock Icon").gameObject.activeSelf;
    }

    private static int HighscoreTriggers()
    {
        // Counts triggers rather than checking for one, so a test can compare before and after a
        // command.
        return GameObject.Find("Menus/Animator").GetComponent<Animator>().Triggers.Count(x => x == "Highscore");
    }

    [Fact]
    public void StartPlacesTheSavedChoiceWithOnlyItsButtonInteractable()
    {
        // Buying Vehicles[3] lets vehicle 4 be chosen; after Relaunch, content at 400 puts
        // partition 4 on the center, and it alone is interactable.
        PlayerProgression.Vehicles[3].Bought = true;
        Program.Command("vehicle 4");
        Relaunch();

        SwipeScrollSnapMenu menu = Menu(false);
        Assert.Equal(400f, menu.content.anchoredPosition.y);
        Assert.Equal(menu.center.position.y, menu.partitions[4].position.y, 3);
        for (int i = 0; i < menu.partitions.Length; i++)
            Assert.Equal(i == 4, menu.partitions[i].GetComponent<Button>().interactable);
    }

    [Fact]
    public void SwipeSnapsToTheNearestPartitionAndTheChoicePersists()
    {
        SwipeScrollSnapMenu menu = Menu(true);
        // A drag released at 130 snaps within a second to 100, the nearer partition (30 away,
        // against 70 from 200), selecting episode index 0; the step gives the menu a frame between
        // drag and release.
        menu.startDrag();
        menu.content.anchoredPosition = new Vector2(0, 130);
        Program.Step(1);
        menu.EndDrag();
        Program.Wait(1);

        Assert.Equal(100f, menu.content.anchoredPosition.y, 1);
        Assert.Equal(0, GameManager.SelectedEpisodeIndex);
        Assert.True(menu.partitions[1].GetComponent<Button>().interactable);
        // After Relaunch, both the selection and the content position come back from saved data.
        Relaunch();
        Assert.Equal(0, GameManager.SelectedEpisodeIndex);
        Assert.Equal(100f, Menu(true).content.anchoredPosition.y);
    }

    [Fact]
    public void WithoutLoopingAPickStaysOnTheCenterAsItSnaps()
    {
        SwipeScrollSnapMenu menu = Menu(true);
        // With looping off, a pick still ends centered: episode 1 puts content at 100, with
        // partition 1 on the center.
        menu.looping = false;
        Program.Command("episode 1");

        Assert.Equal(100f, menu.content.anchoredPosition.y, 1);
        Assert.Equal(menu.center.position.y, menu.partitions[1].position.y, 3);
        Assert.Equal(0, GameManager.SelectedEpisodeIndex);
    }

    [Fact]
    public void PlayIsEnabledOnlyForAvailablePicksAndTheRandomOneIsAvailable()
    {
        PlayerProgression.Vehicles[1].Bought = true;
        // vehicle 3 selects index 2, which isn't bought, so play is off; vehicle 0 is the random
        // pick, index -1, counted available. Play also depends on the episode: episode 2 selects
        // the unbought Episodes[1] and turns play off again.
        Program.Command("vehicle 3");
        Assert.Equal(2, GameManager.SelectedVehicleIndex);
        Assert.False(UIManagerGame.instance.playButton.interactable);

        Program.Command("vehicle 0");
        Assert.Equal(-1, GameManager.SelectedVehicleIndex);
        Assert.True(GameInfo.SelectedVehicle.Available);
        Assert.True(UIManagerGame.instance.playButton.interactable);

        Program.Command("episode 2");
        Assert.Equal(PlayerProgression.Episodes[1], GameInfo.SelectedEpisode);
        Assert.False(UIManagerGame.instance.playButton.interactable);
    }

    [Fact]
    public void LoopingWrapsThePartitionsAroundTheChoice()
    {
        // at the random pick (partition 0) the last two vehicles wrap around to sit above it
        SwipeScrollSnapMenu menu = Menu(false);
        Assert.Equal(100f, menu.partitions[4].anchoredPosition.y);
        Assert.Equal(200f, menu.partitions[3].anchoredPosition.y);
        Assert.Equal(-100f, menu.partitions[1].anchoredPosition.y);
        Assert.Equal(-200f, menu.partitions[2].anchoredPosition.y);

        // Picking vehicle 4 moves content to -100, which brings partition 4, laid out at +100,
        // onto the center.
        Program.Command("vehicle 4");
        Assert.Equal(-100f, menu.content.anchoredPosition.y, 1);
        Assert.Equal(3, GameManager.SelectedVehicleIndex);
    }

    [Fact]
    public void SelectButtonsShowLockLevelAndProgressAndFollowTheStats()
    {
        // City and canyon are episode partitions 1 and 2; interceptor and truck are vehicle
        // partitions 1 and 2.
        Transform city = Menu(true).partitions[1];
        Transform canyon = Menu(true).partitions[2];
        Transform interceptor = Menu(false).partitions[1];
        Transform truck = Menu(false).partitions[2];

        Assert.False(Locked(city));
        Assert.Equal("CityOne enabled", city.FindChild("Image").GetComponent<Image>().sprite.name);
        Assert.Equal("1", Label(city, "Level Count Text"));
        Assert.Equal("0/500", Label(city, "Progress Bar Text"));
        Assert.True(Locked(canyon));
        Assert.Equal("CanyonOne disabled", canyon.FindChild("Image").GetComponent<Image>().sprite.name);
        Assert.Equal("0/10", Label(canyon, "Progress Bar Text"));
        Assert.Equal("1/99", Label(interceptor, "Progress Bar Text"));
        Assert.True(Locked(truck));

        // The labels are read with no step after each change, so they must follow progression at
        // once. A total of 600 is level 2, with 600 - 500 = 100 toward the next 600, and a stored
        // vehicle level of 32 shows as 33.
        PlayerProgression.Episodes[0].TotalScore = 600;
        PlayerProgression.Episodes[1].PacketCount = 4;
        PlayerProgression.Vehicles[0].Level = 32;
        Assert.Equal("2", Label(city, "Level Count Text"));
        Assert.Equal("100/600", Label(city, "Progress Bar Text"));
        Assert.Equal("4/10", Label(canyon, "Progress Bar Text"));
        // The bar width is the packet share of 58: 4 / 10 * 58 = 23.2.
        Assert.Equal(4f / 10 * 58, canyon.FindChild("Progress Bar").GetComponent<RectTransform>().sizeDelta.x, 3);
        Assert.Equal("33", Label(interceptor, "Level Count Text"));
        Assert.Equal("33/99", Label(interceptor, "Progress Bar Text"));

        // Once bought, canyon's progress label switches from the packet count to a score target,
        // 0/600.
        PlayerProgression.Episodes[1].Bought = true;
        Assert.False(Locked(canyon));
        Assert.Equal("0/600", Label(canyon, "Progress Bar Text"));
    }

    [Fact]
    public void ButtonOfAnEpisodeMissingFromTheProgressionShowsLocked()
    {
        EpisodeButton city = Menu(true).partitions[1].GetComponent<EpisodeButton>();
        // The city button and its copy now both carry CandyOne; the copy runs one frame enabled
        // and one disabled, and must show its lock with no Error: text from the host.
        city.EpisodeCode = Enums.Episode.CandyOne;
        EpisodeButton candy = Object.Instantiate(city, city.transform.parent);
        Program.Step(1);
        candy.gameObject.SetActive(false);
        Program.Step(1);

        Assert.True(Locked(candy.transform));
        Assert.DoesNotContain(Host.GUITexts, t => t.StartsWith("Error:"));
    }

    [Fact]
    public void LevelNinetyNineShowsCompletedAndIsRecorded()
    {
        // Stored level 98 shows as 99, reads Completed and sets Level99Reached; the flag is reset
        // before the episode case so the second check stands on its own.
        PlayerProgression.Vehicles[0].Level = 98;
        Assert.Equal("99", Label(Menu(false).partitions[1], "Level Count Text"));
        Assert.Equal("Completed", Label(Menu(false).partitions[1], "Progress Bar Text"));
        Assert.True(PlayerProgression.Statsit.Level99Reached);

        PlayerProgression.Statsit.Level99Reached = false;
        PlayerProgression.Episodes[0].TotalScore = 100000000;
        Assert.Equal("99", Label(Menu(true).partitions[1], "Level Count Text"));
        Assert.Equal("Completed", Label(Menu(true).partitions[1], "Progress Bar Text"));
        Assert.True(PlayerProgression.Statsit.Level99Reached);
    }

    [Fact]
    public void TappingAnUnlockedEpisodeShowsItsHallOfFame()
    {
        HighscoreService.Start();
        try
        {
            // Rival's score is under episode id 0, the one that episode 1 selects; Other's, under
            // episode id 1, must not appear, so only row 0 is shown.
            HighscoreService.Get("function=Update&userid=rival&score=321&level=3&name=Rival&episodeid=0");
            HighscoreService.Get("function=Update&userid=other&score=999&level=1&name=Other&episodeid=1");
            Program.Command("episode 1");
            int before = HighscoreTriggers();
            Program.Command("scores");

            Assert.Equal(before + 1, HighscoreTriggers());
            HallOfFameItem[] rows = Object.FindObjectOfType<HallOfFamePanel>().Rankings;
            Assert.True(rows[0].gameObject.activeSelf);
            Assert.Equal("1", Label(rows[0].transform, "Rank Text"));
            Assert.Equal("Rival", Label(rows[0].transform, "Name Text"));
            Assert.Equal("321", Label(rows[0].transform, "Score Text"));
            Assert.False(rows[1].gameObject.activeSelf);
        }
        finally
        {
            HighscoreService.Stop();
        }
    }

    [Fact]
    public void TappingALockedEpisodeDoesNothing()
    {
        // Episode 2 is locked, so scores adds no Highscore trigger and leaves every rank text
        // empty.
        Program.Command("episode 2");
        int before = HighscoreTriggers();
        Program.Command("scores");

        Assert.Equal(before, HighscoreTriggers());
        foreach (HallOfFameItem row in Object.FindObjectOfType<HallOfFamePanel>().Rankings)
            Assert.Equal(string.Empty, Label(row.transform, "Rank Text"));
    }
}
