/*
 * Checks the end-of-run flow: the results screen counting up scores and levels, saved episode
 * scores and stats, achievement steps, the hall of fame, and the restart and exit buttons. The
 * hall of fame is filled from a local highscore service. RunUntilGameOver plays the first episode
 * until the car dies, and most tests then tap a results button or send "continue". WaitUntil steps
 * frames with short sleeps so web requests and coroutines can finish before rows or responses are
 * read. Tests that start HighscoreService stop it in a finally block, so a failed assertion does
 * not leave it running.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using FMOD.Studio;
using PHP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultsTests : GameSession
{
    private static void RunUntilGameOver()
    {
        Program.Command("episode 1");
        Program.Command("play");
        Program.Command("wait 5");
        for (int i = 0; i < 10 && !GameManager.IsDead; i++)
            Program.Command("hit 70");
        // Fails here, not later, if the car survives all ten hits.
        Assert.True(GameManager.IsDead);
    }

    private static void Tap(string button)
    {
        // Calls the button's click listeners directly, without a pointer event.
        GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
    }

    private static void WaitUntil(Func<bool> done)
    {
        // Runs at most 600 rounds of one frame and 5 ms, about three seconds plus frame time. On
        // timeout it returns without failing, leaving the following assertions to report it.
        for (int i = 0; i < 600 && !done(); i++)
        {
            Program.Step(1);
            Thread.Sleep(5);
        }
    }

    private static string Label(Transform parent, string path)
    {
        // FindChild takes a slash-separated path below the parent, as in "Bonus
        // Spot/Flipbonus/Count".
        return parent.FindChild(path).GetComponent<Text>().text;
    }

    private static string Result(string path)
    {
        return Label(UIManagerGame.instance.resultPanel.transform, path);
    }

    private static HallOfFameItem[] Rows()
    {
        return UnityEngine.Object.FindObjectOfType<HallOfFamePanel>().Rankings;
    }

    private static string Row(int i)
    {
        Transform row = Rows()[i].transform;
        // A row reads as rank, name and score joined by spaces, e.g. "1 Rival 500".
        return Label(row, "Rank Text") + " " + Label(row, "Name Text") + " " + Label(row, "Score Text");
    }

    [Fact]
    public void TapToContinueAddsBonusesCountsStatsOpensAchievementsAndSavesProgression()
    {
        PlayerProgression.Statsit.UnlockCanyon = true;
        RunUntilGameOver();
        // Two flips and a 1.5 trip multiplier are set after the death and before the tap, for the
        // bonus calculation to use.
        StatsCounter.flipCount = 2;
        BoosterHandler.levelTripMultiplier = 1.5f;
        float meters = CarInfo.metersTravelled;

        Tap("Tap To Continue Button");

        // The expected total is meters times the multiplier, rounded to even, plus the 20 matching
        // the two flips set above. For example, 67 m gives 100.5, which rounds to 100, for 120.
        int withBonuses = (int)Math.Round(meters * 1.5f, MidpointRounding.ToEven) + 20;
        Assert.Equal(withBonuses, CarInfo.metersTravelledForEpisodeWithBonuses);
        Assert.Equal(meters, PlayerProgression.Statsit.MetersTravelled);
        Assert.Equal(1, PlayerProgression.Statsit.Deaths);
        // The distance step is whole meters; Canyon gets one step because UnlockCanyon was set
        // before the run.
        Assert.Equal((int)meters, GooglePlayManager.Instance.achievementSteps["Drive10000Meters"]);
        Assert.Equal(1, GooglePlayManager.Instance.achievementSteps["Canyon"]);
        Assert.True(UIManagerGame.playResultAnimation);
        Assert.Equal(Enums.UIState.Menu, GameManager.currentUIState);

        // After a relaunch the scores and the achievement flag come back from saved progression.
        Relaunch();
        Assert.Equal((int)meters, PlayerProgression.Episodes[0].BestScore);
        Assert.Equal(withBonuses, PlayerProgression.Episodes[0].TotalScore);
        Assert.True(PlayerProgression.Statsit.UnlockCanyonAchCompleted);
    }

    [Fact]
    public void ResultsCountUpWithThePointSoundAndLevelUpToTheFinalValues()
    {
        // A total of 495 is five short of the 500 the first level needs, so a run of five meters
        // or more levels the episode up.
        PlayerProgression.Episodes[0].TotalScore = 495;
        RunUntilGameOver();
        int meters = (int)CarInfo.metersTravelled;
        EventInstance pointCount = FMOD_StudioSystem.instance.events.Last(x => x.path == "event:/FX/PointCount");

        Tap("Tap To Continue Button");
        // Ten frames in, the count is partway: the point sound plays and the shown score lies
        // between 1 and meters − 1, which needs a run of at least two meters.
        Program.Step(10);
        PLAYBACK_STATE counting;
        pointCount.getPlaybackState(out counting);
        Assert.Equal(PLAYBACK_STATE.PLAYING, counting);
        Assert.InRange(int.Parse(Result("Last Score Count")), 1, meters - 1);
        Assert.Equal("<color=red>new best score</color>", Result("Best Score Text"));
        bool levelledUp = false;
        // The level text is checked on every frame until the animation flag drops, so reaching 2
        // is seen whenever it happens.
        WaitUntil(delegate { levelledUp |= Result("Level Count Text") == "2"; return !UIManagerGame.playResultAnimation; });

        Assert.True(levelledUp);
        Episode city = PlayerProgression.Episodes[0];
        Assert.Equal(2, city.Level);
        Assert.Equal(meters.ToString(), Result("Last Score Count"));
        Assert.Equal(meters.ToString(), Result("Best Score Count"));
        // Progress carries past the first level's 500: with 80 m, 495 + 80 − 500 = 75, shown as
        // "75/600".
        Assert.Equal((495 + meters - 500) + "/" + 600, Result("Progress Bar Text"));
        Assert.Equal("+0", Result("Bonus Spot/Flipbonus/Count"));
        Assert.Equal("+0%", Result("Bonus Spot/Tripbonus/Count"));
        pointCount.getPlaybackState(out counting);
        // The point sound has stopped once the count reaches its final values.
        Assert.NotEqual(PLAYBACK_STATE.PLAYING, counting);
    }

    [Fact]
    public void ContinueSendsTheScoreAndTheHallOfFameListsItRankedWithThePlayersRowMarked()
    {
        int port = HighscoreService.Start();
        try
        {
            using (HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }))
                client.GetStringAsync("http://127.0.0.1:" + port + "/bob/data.php?function=Update&userid=rival&score=500&level=3&name=Rival&episodeid=0").Wait();
            RunUntilGameOver();
            int meters = (int)CarInfo.metersTravelled;

            Program.Command("continue");

            Assert.Equal("1 Rival 500", Row(0));
            Assert.False(Rows()[0].IsCurrentPlayer);
            Assert.Equal("2 " + GameInfo.Nickname + " " + meters, Row(1));
            Assert.True(Rows()[1].IsCurrentPlayer);
            Assert.True(Rows()[1].GetComponent<Image>().enabled);
            // Only two scores exist, so the third row is hidden, and the player's row is marked
            // with its highlight image on.
            Assert.False(Rows()[2].gameObject.activeSelf);
        }
        finally
        {
            HighscoreService.Stop();
        }
    }

    [Fact]
    public void ScoresOfAnotherEpisodeDoNotListTheSentScore()
    {
        HighscoreService.Start();
        try
        {
            HallOfFamePanel hallOfFame = UnityEngine.Object.FindObjectOfType<HallOfFamePanel>();
            // A 120 is sent for the city episode; the rows are then read for the canyon episode,
            // which has no score, so every row goes inactive.
            hallOfFame.SendAndRefresh(PlayerProgression.UserId, 120, 1, (int)Enums.Episode.CityOne);
            WaitUntil(delegate { return Label(Rows()[0].transform, "Score Text") == "120"; });
            Assert.True(Rows()[0].IsCurrentPlayer);

            hallOfFame.Refresh(PlayerProgression.UserId, (int)Enums.Episode.CanyonOne, 1);
            WaitUntil(delegate { return !Rows()[0].gameObject.activeSelf; });

            Assert.DoesNotContain(Rows(), x => x.gameObject.activeSelf);
        }
        finally
        {
            HighscoreService.Stop();
        }
    }

    [Fact]
    public void HallOfFameRowsReadOfflineWhenTheServiceIsDown()
    {
        UnityEngine.Object.FindObjectOfType<HallOfFamePanel>().SendAndRefresh(PlayerProgression.UserId, 120, 1, 0);
        // No service is running, so the rows fall back to the offline placeholder; the tenth row's
        // name turning non-empty shows all ten are written.
        WaitUntil(delegate { return Label(Rows()[9].transform, "Name Text") != string.Empty; });

        Assert.All(Rows(), x => Assert.True(x.gameObject.activeSelf));
        Assert.All(Enumerable.Range(0, 10), i => Assert.Equal("999 OFFLINE 999", Row(i)));
    }

    [Fact]
    public void RequestRetriedAfterAFailedConnectionReachesTheService()
    {
        int port = HighscoreService.Start();
        try
        {
            // The game is first pointed at a free port with nothing listening, so the first
            // request fails. After ten frames it is pointed at the running service, and the
            // retried request must land there.
            GameSession.UseHighscoreService(GameSession.FreePort());
            UnityEngine.Object.FindObjectOfType<HallOfFamePanel>().SendAndRefresh(PlayerProgression.UserId, 120, 1, 0);
            for (int i = 0; i < 10; i++)
            {
                Program.Step(1);
                Thread.Sleep(20);
            }
            GameSession.UseHighscoreService(port);
            WaitUntil(delegate { return Label(Rows()[0].transform, "Name Text") != string.Empty; });

            Assert.Equal("1 " + GameInfo.Nickname + " 120", Row(0));
        }
        finally
        {
            HighscoreService.Stop();
        }
    }

    [Fact]
    public void BadRequestGetsMinusOneWhichTheGameReadsAsAnError()
    {
        HighscoreService.Start();
        try
        {
            SQLResponse response = null;
            // PHPCall is private, so it is found by reflection and started as a coroutine; if it
            // were renamed, GetMethod would return null and Invoke would throw.
            MethodInfo call = typeof(PHPManager).GetMethod("PHPCall", BindingFlags.NonPublic | BindingFlags.Instance);
            Action<SQLResponse> result = delegate(SQLResponse x) { response = x; };
            // The score "ten" is not a number; the callback gets an Error response and no
            // highscore list is parsed from it.
            PHPManager.instance.StartCoroutine((IEnumerator)call.Invoke(PHPManager.instance,
                new object[] { "http://scores.example/bob/data.php?function=Update&userid=a&score=ten&level=1&name=a&episodeid=0", result }));
            WaitUntil(delegate { return response != null; });

            Assert.Equal(SQLResponse.SQLCode.Error, response.Code);
            Assert.Null(new HighscoreResponse(response).Highscores);
        }
        finally
        {
            HighscoreService.Stop();
        }
    }

    [Fact]
    public void ShorterRunKeepsTheBestScoreButAddsToTheTotal()
    {
        // A best of 1000 above the run keeps the best unchanged, while the total still grows to 40
        // + meters.
        PlayerProgression.Episodes[0].BestScore = 1000;
        PlayerProgression.Episodes[0].TotalScore = 40;
        RunUntilGameOver();
        int meters = (int)CarInfo.metersTravelled;

        Program.Command("continue");

        Assert.Equal(1000, PlayerProgression.Episodes[0].BestScore);
        Assert.Equal(40 + meters, PlayerProgression.Episodes[0].TotalScore);
        Assert.Equal("1000", Result("Best Score Count"));
        Assert.NotEqual("<color=red>new best score</color>", Result("Best Score Text"));
    }

    [Fact]
    public void AchievementsOpenOnceAndADoneDistanceOpensNoMore()
    {
        PlayerProgression.Statsit.UnlockMonster = true;
        PlayerProgression.Statsit.MetersTravelled = 20000;

        // UpdateStats is run twice, yet Monster gets one step, not two. 20000 meters marks the
        // distance achievement complete without sending steps, and each call counts a death,
        // giving 2.
        StatsCounter.instance.UpdateStats();
        StatsCounter.instance.UpdateStats();

        Assert.Equal(1, GooglePlayManager.Instance.achievementSteps["Monster"]);
        Assert.False(GooglePlayManager.Instance.achievementSteps.ContainsKey("Drive10000Meters"));
        Assert.True(PlayerProgression.Statsit.MetersTravelledAchCompleted);
        Assert.Equal(2, PlayerProgression.Statsit.Deaths);
    }

    [Fact]
    public void RestartCountsTheFailResetsHighlightsAndStartsTheNextRunAtFullSpeed()
    {
        RunUntilGameOver();
        Program.Command("wait 3");
        GameObject text = GameObject.Find("Hilight/Text");
        // Three seconds after death the highlight text draws at sorting order 1, which restart is
        // expected to put back to 0.
        Assert.Equal(1, text.GetComponent<MeshRenderer>().sortingOrder);
        Car car = Car.instance;

        Program.Command("continue");
        Tap("Restart Button");

        Assert.Equal(1, GameManager.FailCounter);
        Assert.Equal(0, text.GetComponent<MeshRenderer>().sortingOrder);
        // Restart counts one fail and holds the car kinematic; three seconds later the run is live
        // in the game UI at time scale 1.
        Assert.True(car.GetComponent<Rigidbody2D>().isKinematic);
        Program.Command("wait 3");
        Assert.False(GameManager.IsDead);
        Assert.Equal(Enums.UIState.Game, GameManager.currentUIState);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ExitStopsTheCarAndGoesHomeAtFullSpeed()
    {
        RunUntilGameOver();
        Program.Command("wait 3");
        // After death time runs at half speed; exit must restore 1 and leave the game unpaused in
        // the menu with the car kinematic.
        Assert.Equal(0.5f, Time.timeScale);

        Program.Command("continue");
        Program.Command("exit");
        Program.Command("wait 1");

        Assert.True(Car.instance.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameManager.IsPaused);
        Assert.Equal(Enums.UIState.Menu, GameManager.currentUIState);
    }
}
