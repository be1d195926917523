/*
 * Checks that player progression survives saving and a later launch. Tests change
 * PlayerProgression in memory and save it in one of several ways: an explicit
 * BellariaUtils.SaveBOBPlayerData call, a run's end, a focus change, UnlockAll or a relaunch. They
 * then call Launch or Relaunch and assert on the reloaded state. Other tests cover the
 * first-launch reset, saves that can't be read, locked selections after a quit, and the level and
 * unlock rules computed from scores, packets and purchases.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SavedGameTests : GameSession
{
    [Fact]
    public void SavedProgressionLoadsBackWithItsBestScore()
    {
        // The score is saved explicitly before Launch, so the load path is tested without relying
        // on any other save.
        PlayerProgression.Episodes[0].BestScore = 1234;
        BellariaUtils.SaveBOBPlayerData();
        string userId = PlayerProgression.UserId;

        Launch();

        Assert.Equal(1234, PlayerProgression.Episodes[0].BestScore);
        // The same user id after loading shows the id is part of the saved data.
        Assert.Equal(userId, PlayerProgression.UserId);
    }

    [Fact]
    public void FirstLaunchWipesOldPrefsAndStartsAFreshProgressionWithTheIntro()
    {
        string earlierUserId = PlayerProgression.UserId;
        // Writes a prefs file with an extra key before launching; afterwards that key is gone and
        // DELETE_FLAG is set, marking the wipe as done.
        File.WriteAllText(Path.Combine(DataPath, "PlayerPrefs.json"), "{\"OLD_KEY\":\"1\"}");

        Launch();

        Assert.False(PlayerPrefs.HasKey("OLD_KEY"));
        Assert.True(PlayerPrefs.HasKey("DELETE_FLAG"));
        // A fresh progression opens only the first episode and vehicle, owns only index 0 of each
        // of five part types, and gets a new GUID user id.
        Assert.Equal(new[] { true, false, false }, PlayerProgression.Episodes.Select(x => x.Available));
        Assert.Equal(new[] { true, false, false, false }, PlayerProgression.Vehicles.Select(x => x.Available));
        Assert.Equal(5, PlayerProgression.CharacterParts.Select(x => x.CharacterPartType).Distinct().Count());
        Assert.All(PlayerProgression.CharacterParts, x => Assert.Equal(x.Index == 0, x.Owned));
        Guid id;
        Assert.True(Guid.TryParse(PlayerProgression.UserId, out id));
        Assert.NotEqual(earlierUserId, PlayerProgression.UserId);
        // The intro starts on both the menu animator and the driver's animator.
        Assert.Contains("Intro", GameObject.Find("Menus/Animator").GetComponent<Animator>().Triggers);
        Assert.True(GameObject.Find("Player Character/Animator").GetComponent<Animator>().GetBool("Intro"));
    }

    [Fact]
    public void RunsEndSavesBestAndTotalScoreEncrypted()
    {
        Program.Command("play");
        Program.Command("wait 5");
        // Up to ten hits end the run; the loop stops as soon as the car is dead, and continue is
        // issued after it.
        for (int i = 0; i < 10 && !GameManager.IsDead; i++)
            Program.Command("hit 70");
        Program.Command("continue");
        // The run's metres, truncated, are the best score, and the metres with bonuses are the
        // total, so 123.9 metres saves as 123.
        int best = (int)CarInfo.metersTravelled;
        int total = (int)CarInfo.metersTravelledForEpisodeWithBonuses;
        string saved = PlayerPrefs.GetString("SAVE_DATA");
        Assert.True(best > 0 && total > 0);
        // The saved string is not plain JSON and doesn't contain the user id as text, which is how
        // the test sees that the save is encrypted.
        Assert.False(saved.StartsWith("{"));
        Assert.DoesNotContain(PlayerProgression.UserId, saved);

        Launch(); // no quit: the save on progress alone

        Assert.Equal(best, GameInfo.SelectedEpisode.BestScore);
        Assert.Equal(total, GameInfo.SelectedEpisode.TotalScore);
    }

    [Fact]
    public void LeavingTheAppSavesOnlyAfterItHadFocus()
    {
        PlayerProgression.PacketCount = 3;
        // Losing focus before any focus was gained must not save, so no SAVE_DATA exists yet.
        Host.Broadcast("OnApplicationFocus", false);
        Assert.False(PlayerPrefs.HasKey("SAVE_DATA"));

        // After the away command the packet count has been saved, so the launch reads 3 back.
        Program.Command("away");
        Launch();

        Assert.Equal(3, PlayerProgression.PacketCount);
    }

    [Fact]
    public void NextLaunchLoadsBackTheWholeProgression()
    {
        Episode canyon = PlayerProgression.Episodes[1];
        canyon.BestScore = 321;
        canyon.TotalScore = 4321;
        canyon.PacketCount = 4;
        canyon.Bought = true;
        Vehicle monster = PlayerProgression.Vehicles[1];
        monster.Level = 7;
        monster.PacketCount = 3;
        // Owning this hat on top of the defaults gives the six owned parts checked after relaunch:
        // one index 0 part for each of five types plus this one.
        PlayerProgression.CharacterParts.First(x => x.CharacterPartType == Enums.CharacterPartType.Hat && x.Index == 2).Owned = true;
        PlayerProgression.PacketCount = 6;
        PlayerProgression.LongJumpRecord = 12.5f;
        PlayerProgression.Statsit.Flips = 9;
        PlayerProgression.LastPacketSession = new DateTime(2026, 1, 2, 3, 4, 5);
        string userId = PlayerProgression.UserId;

        Relaunch();

        // Read again after the relaunch, because the episode list is reloaded and the earlier
        // reference may point at the old object.
        canyon = PlayerProgression.Episodes[1];
        Assert.Equal(new object[] { 321, 4321, 4, true }, new object[] { canyon.BestScore, canyon.TotalScore, canyon.PacketCount, canyon.Bought });
        // The vehicle's Bought flag stays false, since only its level and packets were set.
        Assert.Equal(new object[] { 7, 3, false }, new object[] { PlayerProgression.Vehicles[1].Level, PlayerProgression.Vehicles[1].PacketCount, PlayerProgression.Vehicles[1].Bought });
        Assert.Equal(6, PlayerProgression.CharacterParts.Count(x => x.Owned));
        Assert.Equal(6, PlayerProgression.PacketCount);
        Assert.Equal(12.5f, PlayerProgression.LongJumpRecord);
        Assert.Equal(9, PlayerProgression.Statsit.Flips);
        Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), PlayerProgression.LastPacketSession);
        Assert.Equal(userId, PlayerProgression.UserId);
    }

    [Fact]
    public void SavedPartTheGameNoLongerHasIsSkippedOnLoad()
    {
        PlayerProgression.PacketCount = 6;
        // A hat at index 99 is added and then dropped on load, while the rest of the save still
        // loads.
        PlayerProgression.CharacterParts.Add(new CharacterPart { CharacterPartType = Enums.CharacterPartType.Hat, Index = 99, Owned = true });
        string userId = PlayerProgression.UserId;

        Relaunch();

        Assert.Equal(6, PlayerProgression.PacketCount);
        Assert.Equal(userId, PlayerProgression.UserId);
        Assert.DoesNotContain(PlayerProgression.CharacterParts, x => x.Index == 99);
    }

    [Fact]
    public void SaveThatWontDecryptStartsFreshWithAnErrorAndTheNextSaveHolds()
    {
        PlayerProgression.Episodes[0].BestScore = 50;
        BellariaUtils.SaveBOBPlayerData();
        string userId = PlayerProgression.UserId;
        // Overwrites a real save with a string the game didn't write.
        PlayerPrefs.SetString("SAVE_DATA", "bm90IGEgc2F2ZQ==");

        Launch();

        // ErrorManager keeps its message in a private static field, read here by reflection.
        string error = (string)typeof(ErrorManager).GetField("formattedError", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.StartsWith("Error:", error);
        // The unreadable save is treated as no save: progress starts at zero with a new user id.
        Assert.Equal(0, PlayerProgression.Episodes[0].BestScore);
        Assert.NotEqual(userId, PlayerProgression.UserId);

        PlayerProgression.Episodes[0].BestScore = 77;
        // A new save after the reset reloads normally, so the bad data doesn't block later saves.
        Relaunch();
        Assert.Equal(77, PlayerProgression.Episodes[0].BestScore);
    }

    [Fact]
    public void QuitMovesALockedSelectionToTheLastAvailable()
    {
        // Only episode 1 and vehicle 1 are bought, leaving indices 0 and 1 available; selecting
        // the third of each, index 2, and quitting moves both selections back to index 1.
        PlayerProgression.Episodes[1].Bought = true;
        PlayerProgression.Vehicles[1].Bought = true;
        Program.Command("episode 3");
        Program.Command("vehicle 3");
        Assert.Equal(2, GameManager.SelectedEpisodeIndex);

        Relaunch();

        Assert.Equal(1, GameManager.SelectedEpisodeIndex);
        Assert.Equal(1, GameManager.SelectedVehicleIndex);
    }

    [Fact]
    public void LevelsAndUnlocksFollowScoresPacketsAndPurchases()
    {
        Episode city = PlayerProgression.Episodes[0];
        city.TotalScore = 499;
        // Level targets grow by 100 per level from 500: a total of 499 is level 1 with 499 of 500,
        // and 1101 passes 500 and 600 into level 3.
        Assert.Equal(new[] { 1, 499, 500 }, new[] { city.Level, city.CurrentProgress, city.LevelTarget });
        city.TotalScore = 1101; // 500 + 600, then 1 m into a 700 m level
        Assert.Equal(new[] { 3, 1, 700 }, new[] { city.Level, city.CurrentProgress, city.LevelTarget });

        Vehicle monster = PlayerProgression.Vehicles[1];
        monster.Level = 98;
        // Setting 99 is refused, and the previous level of 98 stays.
        monster.Level = 99;
        Assert.Equal(98, monster.Level);

        // Ten packets unlock the second vehicle; nine are not enough.
        monster.PacketCount = 9;
        Assert.False(monster.Available);
        monster.PacketCount = 10;
        Assert.True(monster.Available);
        // Either packets or a purchase unlock: ten packets open the second episode and buying
        // opens the third vehicle, while 29 packets leave the fourth vehicle locked.
        PlayerProgression.Episodes[1].PacketCount = 10;
        PlayerProgression.Vehicles[3].PacketCount = 29;
        PlayerProgression.Vehicles[2].Bought = true;
        Assert.Equal(new[] { true, true, false }, PlayerProgression.Episodes.Select(x => x.Available));
        Assert.Equal(new[] { true, true, true, false }, PlayerProgression.Vehicles.Select(x => x.Available));
    }

    [Fact]
    public void EpisodeLevelStopsAt99()
    {
        // Even the largest possible total score gives level 99.
        PlayerProgression.Episodes[2].TotalScore = int.MaxValue;

        Assert.Equal(99, PlayerProgression.Episodes[2].Level);
    }

    [Fact]
    public void UnlockAllSavesEverythingUnlocked()
    {
        // No explicit save follows UnlockAll, so the unlocked state after Launch shows that
        // UnlockAll saves by itself.
        PlayerProgression.UnlockAll();

        Launch();

        Assert.All(PlayerProgression.Episodes, x => Assert.True(x.Available));
        Assert.All(PlayerProgression.Vehicles, x => Assert.Equal(50, x.Level));
        Assert.All(PlayerProgression.Vehicles, x => Assert.True(x.Available));
        Assert.All(PlayerProgression.CharacterParts, x => Assert.True(x.Owned));
    }
}
