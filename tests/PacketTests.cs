/*
 * Drives the prize-packet flow through the host's text commands and the game's static state.
 * Collecting boxes fills the sack, a ten-minute clock gates each opening session, opening draws
 * and applies unlocks, and closing clears the cards and reports progress. Where waiting would take
 * too long, tests change PlayerProgression directly, such as moving LastPacketSession back in
 * time. They then read the UI texts, animator triggers and FMOD events the game produced.
 * CollectPacks is the common setup: its relaunch means later checks read the saved pack count.
 */
using System;
using System.Linq;
using ChartboostSDK;
using FMOD.Studio;
using UnityEngine;
using Xunit;

public class PacketTests : GameSession
{
    /// <summary>
    /// Plays runs, collecting each run's prize box, and starts the next session with them saved.
    /// </summary>
    private void CollectPacks(int runs)
    {
        // Each pass is one run with the prize box touched once, so the sack grows by one per run;
        // five passes give the five packs an opening session needs.
        for (int i = 0; i < runs; i++)
        {
            Program.Command("play");
            Program.Command("touch Prize Box");
            Program.Command("pause");
            Program.Command("home");
        }
        Relaunch();
    }

    private static PacketContent[] Cards()
    {
        // Unity returns only active card objects here, so a count of zero after closing means the
        // cards were removed or switched off.
        return UnityEngine.Object.FindObjectsOfType<PacketContent>();
    }

    private static int Unlocks()
    {
        // Sums every kind of unlock a packet can bring: owned character parts, episode packet
        // counts, and vehicle packet counts plus levels. Each opened packet is expected to raise
        // this total by one, whichever kind it drew. That lets the opening test check five applied
        // unlocks without knowing the random draws.
        return PlayerProgression.CharacterParts.Count(x => x.Owned)
            + PlayerProgression.Episodes.Sum(x => x.PacketCount)
            + PlayerProgression.Vehicles.Sum(x => x.PacketCount + x.Level);
    }

    [Fact]
    public void SackTextCountsPacksAndTheClockWaitsTenMinutes()
    {
        UIManagerGame ui = UIManagerGame.instance;
        Assert.Equal("sack is empty", ui.totalPacks.text);
        // With no packs the clock shows the 0/5 goal instead of a countdown.
        Assert.Equal("0/5\n<size=4>need more boxes!</size>", ui.clockText.text);

        CollectPacks(5);
        // Relaunch brings up a fresh scene, so the UI manager is fetched again before its texts
        // are read.
        ui = UIManagerGame.instance;
        Assert.Equal("5 packs in the sack", ui.totalPacks.text);
        Assert.Equal("Open\n5 packs", ui.clockText.text);

        // Seven of the ten minutes have gone, so one frame later the countdown reads 3:00 less the
        // seconds elapsed. That is 2:59 or a little under, which is why only the "2:5" prefix is
        // checked.
        PlayerProgression.LastPacketSession = DateTime.Now.AddMinutes(-7);
        Program.Step(1);
        Assert.StartsWith("<size=4>next in:</size>\n2:5", ui.clockText.text);
    }

    [Fact]
    public void PacketsButtonOpensThePacketOnlyWithFivePacksAndTheTimePassed()
    {
        // With an empty sack the command is expected to open settings on its first tab instead of
        // the packet screen.
        Program.Command("packets");
        Assert.False(UIManagerGame.instance.packetButton.activeSelf);
        Assert.True(UIManagerGame.instance.settingsPanel.activeSelf);
        Assert.True(UIManagerGame.instance.tabs[0].activeSelf);

        CollectPacks(5);
        // Nine minutes gone leaves one to wait, so five packs alone are not enough.
        PlayerProgression.LastPacketSession = DateTime.Now.AddMinutes(-9);
        Program.Command("packets");
        Assert.False(UIManagerGame.instance.packetButton.activeSelf);

        PlayerProgression.LastPacketSession = DateTime.Now.AddMinutes(-11);
        // The settings panel opened by the first attempt is shut so the ten-minute attempt starts
        // from the menu.
        UIManagerGame.instance.settingsPanel.SetActive(false);
        Program.Command("packets");
        Assert.True(UIManagerGame.instance.packetButton.activeSelf);
        // The packet screen is reached through the menu animator's "Packets" trigger, read from
        // its recorded trigger list.
        Assert.Contains("Packets", GameObject.Find("Menus/Animator").GetComponent<Animator>().Triggers);
    }

    [Fact]
    public void OpeningTakesFivePacksAtMostAndAppliesEachUnlock()
    {
        // Ten packs are collected but six opens are tried, so the fifth open must end the session.
        // That leaves 10 − 5 = 5 in the sack and five opened in the stats, and the sixth open
        // changes nothing.
        CollectPacks(10);
        Program.Command("packets");
        int unlocks = Unlocks();
        for (int i = 0; i < 6; i++)
            Program.Command("open");

        Assert.Equal(5, PlayerProgression.PacketCount);
        Assert.Equal(5, PlayerProgression.Statsit.OpenedPackets);
        Assert.Equal(unlocks + 5, Unlocks());
        Assert.Equal(5, Cards().Length);
        // Opening restarts the clock: the session time is within seconds of now, and the countdown
        // starts from a full 10:00, reading 9:5x.
        Assert.True((DateTime.Now - PlayerProgression.LastPacketSession).TotalSeconds < 5);
        Assert.StartsWith("<size=4>next in:</size>\n9:5", UIManagerGame.instance.clockText.text);
        PLAYBACK_STATE state;
        // Last takes the newest instance of the reward sound in the event list.
        FMOD_StudioSystem.instance.events.Last(x => x.path == "event:/FX/PrizeTadaa").getPlaybackState(out state);
        Assert.Equal(PLAYBACK_STATE.PLAYING, state);
        foreach (PacketContent card in Cards())
        {
            string header = card.headerText.text;
            // A card's header names what it drew: the literal "Character" for a part, otherwise an
            // episode or vehicle name. The header doubles as the failure message.
            Assert.True(header == "Character" || PlayerProgression.Episodes.Any(x => x.Name == header)
                || PlayerProgression.Vehicles.Any(x => x.Name == header), header);
        }

        // the next session, ten minutes on, has five packets again
        Program.Command("close");
        // Moving the session eleven minutes back passes the gate without waiting; one open then
        // takes the sack from 5 to 4 and the lifetime count from 5 to 6.
        PlayerProgression.LastPacketSession = DateTime.Now.AddMinutes(-11);
        Program.Command("packets");
        Program.Command("open");
        Assert.Equal(4, PlayerProgression.PacketCount);
        Assert.Equal(6, PlayerProgression.Statsit.OpenedPackets);
    }

    [Fact]
    public void CarCardsShowKeysForALockedCarAndLevelsForAnUnlockedOne()
    {
        // The manager is used directly, without the packet screen, to put nine keys on the second
        // car before any card is built.
        PacketManager manager = new PacketManager();
        for (int i = 0; i < 9; i++)
            manager.UpdateProgression(new CarPacket { VehicleCode = Enums.Vehicle.Second, PacketCode = Enums.CarPacketType.CarKey });
        PacketContent key = UnityEngine.Object.Instantiate(UIManagerGame.instance.packetContentPrefab).GetComponent<PacketContent>();
        // The third car had no keys, yet its card shows 1/20, so a card counts its own packet on
        // top of what progression holds. Showing the card alone unlocks nothing, and UnlockThunder
        // stays false.
        key.setVehiclePacketContent(new CarPacket { VehicleCode = Enums.Vehicle.Third, PacketCode = Enums.CarPacketType.CarKey });
        Assert.Equal("1/20", key.progressBarText.text);
        Assert.True(key.lockIcon.enabled);
        Assert.False(PlayerProgression.Statsit.UnlockThunder);

        PacketContent tenth = UnityEngine.Object.Instantiate(UIManagerGame.instance.packetContentPrefab).GetComponent<PacketContent>();
        // Nine applied keys plus this card's own make 10/10, so the card reads as unlocked.
        tenth.setVehiclePacketContent(new CarPacket { VehicleCode = Enums.Vehicle.Second, PacketCode = Enums.CarPacketType.CarKey });
        Assert.Equal("10/10", tenth.progressBarText.text);
        Assert.Equal("Unlocked", tenth.upgradeText.text);
        Assert.False(tenth.lockIcon.enabled);

        PacketContent upgrade = UnityEngine.Object.Instantiate(UIManagerGame.instance.packetContentPrefab).GetComponent<PacketContent>();
        // An upgrade card for the first car is expected to show "2/99" with level "1" and no lock.
        upgrade.setVehiclePacketContent(new CarPacket { VehicleCode = Enums.Vehicle.First, PacketCode = Enums.CarPacketType.CarUpdate });
        Assert.Equal("2/99", upgrade.progressBarText.text);
        Assert.Equal("1", upgrade.levelCountText.text);
        Assert.False(upgrade.lockIcon.enabled);
    }

    [Fact]
    public void TenthEpisodePacketUnlocksTheEpisodeOnItsCard()
    {
        PacketManager manager = new PacketManager();
        for (int i = 0; i < 9; i++)
            manager.UpdateProgression(new EpisodePacket { EpisodeCode = Enums.Episode.WinterOne });
        RectTransform card = UnityEngine.Object.Instantiate(UIManagerGame.instance.packetContentPrefab);
        EpisodePacket packet = new EpisodePacket { EpisodeCode = Enums.Episode.WinterOne };
        // The card is filled before the tenth packet is applied, so it counts 9 + 1 = 10/10. The
        // UpdateProgression call that follows then makes the episode available and sets
        // UnlockWinter.
        card.GetComponent<PacketContent>().setEpisodePacketContent(packet);
        manager.UpdateProgression(packet);

        PacketContent content = card.GetComponent<PacketContent>();
        Assert.Equal("10/10", content.progressBarText.text);
        Assert.Equal("Unlocked", content.upgradeText.text);
        Assert.False(content.lockIcon.enabled);
        Assert.True(PlayerProgression.Statsit.UnlockWinter);
        Assert.True(PlayerProgression.Episodes.First(x => x.Code == Enums.Episode.WinterOne).Available);
    }

    [Fact]
    public void DrawingSkipsKindsWithNothingLeft()
    {
        PacketManager manager = new PacketManager();
        // ToList fixes the set of parts to feed before any packet changes ownership.
        foreach (CharacterPart part in PlayerProgression.CharacterParts.Where(x => !x.Owned).ToList())
            manager.UpdateProgression(new CharacterPacket { CharacterPartType = part.CharacterPartType, Index = part.Index });
        foreach (Episode episode in PlayerProgression.Episodes.Where(x => !x.Available).ToList())
            while (!episode.Available)
                manager.UpdateProgression(new EpisodePacket { EpisodeCode = episode.Code });

        // With parts and episodes used up, all fifty draws must be car packets: a key while the
        // car is locked, an upgrade once it is available.
        for (int i = 0; i < 50; i++)
        {
            Packet packet = manager.RandomizePacket();
            Assert.Equal(Enums.PacketType.Car, packet.PacketType);
            CarPacket car = (CarPacket)packet;
            Vehicle vehicle = PlayerProgression.Vehicles.First(x => x.GetID() == car.VehicleCode);
            Assert.Equal(car.PacketCode == Enums.CarPacketType.CarUpdate, vehicle.Available);
        }
    }

    [Fact]
    public void ClosingClearsTheCardsAndReportsTheAchievement()
    {
        CollectPacks(5);
        Program.Command("packets");
        for (int i = 0; i < 5; i++)
            Program.Command("open");
        Program.Command("close");

        Assert.Empty(Cards());
        Assert.False(UIManagerGame.instance.packetButton.activeSelf);
        Assert.Equal("sack is empty", UIManagerGame.instance.totalPacks.text);
        // Five opened packets are reported as five steps toward the hundred-box achievement.
        Assert.Equal(5, GooglePlayManager.Instance.achievementSteps["Open100Boxes"]);
        Assert.Contains("BackToStart", GameObject.Find("Menus/Animator").GetComponent<Animator>().Triggers);

        // A lifetime count past 100 is set directly. Closing a session with nothing opened must
        // then mark the achievement completed, while the reported steps stay at five.
        PlayerProgression.Statsit.OpenedPackets = 101;
        PlayerProgression.PacketCount = 5;
        PlayerProgression.LastPacketSession = DateTime.Now.AddMinutes(-11);
        Program.Command("packets");
        Program.Command("close");
        Assert.True(PlayerProgression.Statsit.OpenedPacketsAchCompleted);
        Assert.Equal(5, GooglePlayManager.Instance.achievementSteps["Open100Boxes"]);
    }

    [Fact]
    public void VideoAdRewardsThroughUnityAdsThenChartboost()
    {
        InAppNotification notification = UIManagerGame.instance.IANotification.GetComponent<InAppNotification>();
        PlayerProgression.LastPacketSession = DateTime.Now;
        // Music is switched off first so the test can see the reward path switch it back on and
        // restart the music event.
        SoundManager.MusicEnabled = false;
        Program.Command("ad");

        // A watched ad clears the session time to the earliest date, so the ten-minute gate counts
        // as passed at once.
        Assert.Equal(DateTime.MinValue, PlayerProgression.LastPacketSession);
        Assert.True(GameManager.AdWatchedGiveMoreBoosters);
        Assert.True(SoundManager.MusicEnabled);
        PLAYBACK_STATE music;
        FMOD_StudioSystem.instance.events.Last(x => x.path == "event:/Music/Music").getPlaybackState(out music);
        Assert.Equal(PLAYBACK_STATE.PLAYING, music);
        Assert.True(notification.gameObject.activeSelf);
        Assert.True(notification.megamanParticles.activeSelf);
        Assert.Equal("<size=6>thank you for your support</size>\nRewards delivered!", notification.descriptionText.text);
        Assert.Equal(1, notification.itemSpot.childCount);
        // The Chartboost video is still available, so this first reward came through Unity Ads.
        Assert.True(Chartboost.hasRewardedVideo(CBLocation.Default));

        Program.Command("close");
        Assert.False(notification.gameObject.activeSelf || notification.megamanParticles.activeSelf);
        // a Unity Ads video skipped: no reward, the music back on
        SoundManager.MusicEnabled = false;
        // The Unity Ads result handler is called by message with Skipped.
        UnityEngine.Object.FindObjectOfType<BellariaChartBoost>().SendMessage("HandleShowResult", UnityEngine.Advertisements.ShowResult.Skipped);
        Assert.True(SoundManager.MusicEnabled);
        Assert.Equal(0, notification.itemSpot.childCount);
        PlayerProgression.LastPacketSession = DateTime.Now;
        // With the session time set again, the next ad is expected to use up the Chartboost video
        // and deliver the reward once more.
        Program.Command("ad");
        Assert.False(Chartboost.hasRewardedVideo(CBLocation.Default));
        Assert.Equal(DateTime.MinValue, PlayerProgression.LastPacketSession);
        Assert.Equal(1, notification.itemSpot.childCount);

        // The booster flag set by the ad holds into the next run and must be cleared once the car
        // dies; up to ten 70-point hits end the run.
        Program.Command("play");
        Assert.True(GameManager.AdWatchedGiveMoreBoosters);
        for (int i = 0; i < 10 && !GameManager.IsDead; i++)
            Program.Command("hit 70");
        Assert.False(GameManager.AdWatchedGiveMoreBoosters);
    }
}
