/*
 * Checks whole host sessions driven by commands. One run is ended by hits, and its distance must
 * become the first episode's best score after a relaunch on the same data. In the other, commands
 * aimed at screens not on show must change nothing.
 */
using UnityEngine;
using Xunit;

public class HostSessionTests : GameSession
{
    [Fact]
    public void ScriptedRunEndsWithItsDistanceSavedAsBestScore()
    {
        Program.Command("play");
        Program.Command("wait 5");
        for (int i = 0; i < 10 && !GameManager.IsDead; i++)
            Program.Command("hit 70");
        Assert.True(GameManager.IsDead);
        int distance = (int)CarInfo.metersTravelled;
        Assert.True(distance > 0);

        // Relaunch quits and starts again on the same DataPath, so the best score has to come from
        // saved data.
        Program.Command("continue");
        Relaunch();

        Assert.Equal(distance, PlayerProgression.Episodes[0].BestScore);
    }

    [Fact]
    public void TapsReachOnlyTheScreenShown()
    {
        // Of these commands, only the first play reaches a shown screen; the asserts check that
        // none of the others left a trace.
        Program.Command("close");
        Program.Command("continue");
        Program.Command("pause");
        Program.Command("play");
        Car car = Car.instance;
        Program.Command("episode 2");
        Program.Command("tab Stats");
        Program.Command("play");
        Program.Command("continue");

        Assert.Empty(Host.GUITexts);
        Assert.Equal(0, PlayerProgression.Statsit.Deaths);
        Assert.Equal(-1, GameManager.SelectedEpisodeIndex);
        Assert.True(UIManagerGame.instance.mainCamera.enabled);
        Assert.Same(car, Car.instance);
        Assert.Equal(Enums.UIState.Game, GameManager.currentUIState);
        Assert.Equal(1f, Time.timeScale);
    }
}
