/*
 * Exercises the settings screen, character customization, NPC dressing, stats, player level and
 * help pages. Each test drives the game through Program.Command strings or by invoking a Button's
 * onClick, then reads results back from scene objects found by name or path. Several tests change
 * a setting, save it, call Relaunch and check that the value was read back at start. Order inside
 * each test matters, because later asserts depend on the state left by earlier commands.
 */
using System.Linq;
using Bellaria.GameServices;
using FMOD.Studio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameSession
{
    /// <summary>
    /// A switch counts as on when the Image on its "Switch On" child is enabled. GameObject.Find
    /// returns null for a missing path, so a wrong name fails with a NullReferenceException rather
    /// than returning false.
    /// </summary>
    private static bool SwitchOn(string name)
    {
        return GameObject.Find(name + "/Switch On").GetComponent<Image>().enabled;
    }

    private static string Label(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    /// <summary>
    /// Compares sprite names such as "body 2" rather than Sprite references, so the asserts stay
    /// plain strings.
    /// </summary>
    private static string Sprite(string part)
    {
        return GameObject.Find("Player Character/Animator/" + part).GetComponent<SpriteRenderer>().sprite.name;
    }

    private static PLAYBACK_STATE Music()
    {
        PLAYBACK_STATE state;
        // Last picks the newest instance when the events list holds several with the music path.
        FMOD_StudioSystem.instance.events.Last(e => e.path == "event:/Music/Music").getPlaybackState(out state);
        return state;
    }

    private static string[] TabsShown()
    {
        // Only tabs active in the hierarchy count, so a tab under a hidden parent is left out; the
        // result keeps the order of the tabs array.
        return UIManagerGame.instance.tabs.Where(t => t.activeInHierarchy).Select(t => t.name).ToArray();
    }

    private static void Own(Enums.CharacterPartType type, int index)
    {
        // First throws if no part has this type and index. Owning a part adds it to the set that
        // cycling and the randomizer choose from.
        PlayerProgression.CharacterParts.First(p => p.CharacterPartType == type && p.Index == index).Owned = true;
    }

    [Fact]
    public void TabsShowOneAtATimeAndExitRestoresTheMenuCameras()
    {
        // The camera is captured before the click, so every later assert checks the same camera
        // object.
        Camera character = CharacterSettings.instance.camera;
        GameObject.Find("Player Button").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new[] { "Character" }, TabsShown());
        Assert.True(character.enabled);
        // The character camera is at 1.8 inside the Character tab and back at 1.4 after exit, with
        // the main camera enabled again.
        Assert.Equal(1.8f, character.orthographicSize);
        Assert.False(UIManagerGame.instance.mainCamera.enabled);

        Program.Command("tab Help");
        Assert.Equal(new[] { "Help" }, TabsShown());
        Assert.False(character.enabled);

        Program.Command("tab Exit");
        Assert.False(UIManagerGame.instance.settingsPanel.activeSelf);
        Assert.True(UIManagerGame.instance.mainCamera.enabled);
        Assert.True(character.enabled);
        Assert.Equal(1.4f, character.orthographicSize);

        // The Settings button opens on the Store tab, not on the last tab used.
        GameObject.Find("Settings Button").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new[] { "Store" }, TabsShown());
    }

    [Fact]
    public void SoundSwitchesAreKeptAndReadBackAtStart()
    {
        Program.Command("tab Settings");
        Assert.True(SwitchOn("SFX Switch"));
        Assert.True(SwitchOn("Music Switch"));
        Assert.Equal(PLAYBACK_STATE.PLAYING, Music());

        // Both sounds are switched off here. Only the SFX switch image is checked now; music is
        // checked through its playback state.
        Program.Command("sfx");
        Program.Command("music");
        Assert.False(SwitchOn("SFX Switch"));
        Assert.Equal(PLAYBACK_STATE.STOPPED, Music());

        // After Relaunch, both switches and SoundManager.SFXEnabled must come back off, and the
        // music must stay stopped until it is toggled on again.
        Relaunch();
        Program.Command("tab Settings");
        Assert.False(SoundManager.SFXEnabled);
        Assert.False(SwitchOn("SFX Switch"));
        Assert.False(SwitchOn("Music Switch"));
        Assert.Equal(PLAYBACK_STATE.STOPPED, Music());

        Program.Command("music");
        Assert.Equal(PLAYBACK_STATE.PLAYING, Music());
    }

    [Fact]
    public void CharacterPartsCycleAmongOwnedOnesAndTheChoiceIsKept()
    {
        // With body 2 owned, cycling moves over the owned bodies 0 and 2. "next" skips the unowned
        // body 1, and the hand and leg sprites follow the body index.
        Own(Enums.CharacterPartType.Body, 2);
        Program.Command("tab Character");
        Assert.True(SwitchOn("Randomizer Switch"));

        Program.Command("part body next");
        Assert.Equal("body 2", Sprite("Body"));
        Assert.Equal("hand 2", Sprite("Hand Front"));
        Assert.Equal("leg 2", Sprite("Leg Back"));
        // Picking a part by hand turns the randomizer off and marks the character as customized.
        Assert.False(SwitchOn("Randomizer Switch"));
        Assert.True(PlayerProgression.Statsit.CustomizedCharacter);

        // From body 2, "next" wraps around to 0, and "prev" wraps back to 2.
        Program.Command("part body next");
        Assert.Equal("body 0", Sprite("Body"));
        Program.Command("part body prev");
        Assert.Equal("body 2", Sprite("Body"));

        // The data is saved before Relaunch so that both the chosen body and the randomizer-off
        // state can be read back.
        BellariaUtils.SaveBOBPlayerData();
        Relaunch();
        Assert.False(CharacterSettings.IsRandomizerOn);
        Assert.Equal("body 2", Sprite("Body"));
    }

    [Fact]
    public void TheRandomizerOnAtLaunchMovesEachPartToTheNextOwnedOne()
    {
        // The randomizer is still on here. After saving and relaunching, the hat lands on 1 and
        // the hair on 2, skipping the unowned hair 1.
        Own(Enums.CharacterPartType.Hat, 1);
        Own(Enums.CharacterPartType.Hair, 2);
        BellariaUtils.SaveBOBPlayerData();

        Relaunch();

        Assert.Equal("hat 1", Sprite("Hat"));
        Assert.Equal("hair 2", Sprite("Hair"));
        Assert.True(CharacterSettings.IsRandomizerOn);
    }

    [Fact]
    public void NPCsAreDressedAtRandomFromTheirOwnSprites()
    {
        NPCCharacterSettings npc = Object.FindObjectOfType<NPCCharacterSettings>();
        Assert.NotNull(npc);
        SpriteRenderer body = npc.body.GetComponent<SpriteRenderer>();
        var bodies = new System.Collections.Generic.HashSet<string>();
        // There are 30 rounds of Change. Each round checks that the body sprite comes from
        // BodySprites and that the front hand uses the sprite at the same index in HandSprites.
        for (int i = 0; i < 30; i++)
        {
            Assert.Contains(body.sprite, npc.BodySprites);
            int index = System.Array.IndexOf(npc.BodySprites, body.sprite);
            Assert.Same(npc.HandSprites[index], npc.handFront.GetComponent<SpriteRenderer>().sprite);
            bodies.Add(body.sprite.name);
            npc.Change();
        }
        // Exactly three distinct body names must have appeared, so the 30 random draws have to hit
        // three different bodies.
        Assert.Equal(3, bodies.Count);
    }

    [Fact]
    public void PlayerNameIsGeneratedAtFirstAndASavedOneIsKept()
    {
        Program.Command("tab Character");
        // On first launch the name field holds a generated nickname, and it matches
        // GameInfo.Nickname.
        string generated = GameObject.Find("Name Input").GetComponent<InputField>().text;
        Assert.False(string.IsNullOrEmpty(generated));
        Assert.Equal(generated, GameInfo.Nickname);

        // Setting a name marks NameChanged and hides the save button; Relaunch keeps the new name.
        Program.Command("name Rally Ranger");
        Assert.True(PlayerProgression.Statsit.NameChanged);
        Assert.False(GameObject.Find("Player Name").GetComponent<PlayerName>().SaveButton.gameObject.activeSelf);

        Relaunch();
        Assert.Equal("Rally Ranger", GameInfo.Nickname);
    }

    [Fact]
    public void StatsPanelShowsTheStatsAndThePlayTime()
    {
        PlayerProgression.Statsit.MetersTravelled = 1234.5f;
        PlayerProgression.Statsit.Flips = 7;
        PlayerProgression.Statsit.OpenedPackets = 12;
        PlayerProgression.LongJumpRecord = 42.25f;
        // 3725 seconds is 1 h 2 min 5 s, which the label shows as "1:02:05".
        PlayerProgression.Statsit.OverallGametime = 3725;

        Program.Command("tab Stats");

        // The distance uses the culture-dependent "n2" format, so the expected text is built the
        // same way, for example "1,234.50" under en-US.
        Assert.Equal(1234.5f.ToString("n2"), Label("Distance Driven Text"));
        Assert.Equal("7", Label("Flips Text"));
        Assert.Equal("12", Label("Opened Boxes Text"));
        Assert.Equal("42.25", Label("Longest Jump Text"));
        Assert.Equal("1:02:05", Label("Total Play Time Text"));
    }

    [Fact]
    public void PlayerLevelAddsTheEpisodesLevelsAndGoesToTheLeaderboard()
    {
        // The label starts at "1". Episode 0 at a score of 600 reaches level 2, and the label then
        // reads "2", so the label does not just add 1 to the episode levels.
        Assert.Equal("1", Label("Level Panel/Level Text"));

        PlayerProgression.Episodes[0].TotalScore = 600;
        Assert.Equal(2, PlayerProgression.Episodes[0].Level);
        Assert.Equal("2", Label("Level Panel/Level Text"));

        PlayerProgression.Episodes[1].TotalScore = 100000;
        // The expected value is 2 from episode 0 plus episode 1's level. The same number is
        // checked in the label, in UIManagerGame.playerLevel and in the leaderboard score for
        // LEADERBOARD_ID.
        int level = 2 + PlayerProgression.Episodes[1].Level;
        Assert.Equal(level.ToString(), Label("Level Panel/Level Text"));
        Assert.Equal(level, UIManagerGame.playerLevel);
        Assert.Equal(level, GooglePlayManager.Instance.leaderboardScores[BellariaGameService.LEADERBOARD_ID]);
    }

    [Fact]
    public void HelpPagesCycleBothWaysWithThePageNumber()
    {
        Program.Command("tab Help");
        Assert.Equal("1/3", UIManagerGame.instance.helpPageNumberText.text);
        // The pages wrap in both directions. "prev" from page 1 goes to 3, and two "next" steps go
        // 3→1→2; only page 2's object stays active.
        Program.Command("help prev");
        Assert.Equal("3/3", UIManagerGame.instance.helpPageNumberText.text);
        Program.Command("help next");
        Program.Command("help next");
        Assert.Equal("2/3", UIManagerGame.instance.helpPageNumberText.text);
        Assert.Equal(new[] { "Help Page 2" }, UIManagerGame.instance.helpPages.Where(p => p.gameObject.activeSelf).Select(p => p.name).ToArray());
    }

    [Fact]
    public void PlayGamesPanelShowsSignedOutAndGoesWithTheStatsTab()
    {
        Program.Command("tab Stats");
        PlayGamePanel panel = Object.FindObjectOfType<PlayGamePanel>();
        Assert.NotNull(panel);
        // In the signed-out state, the switch image is off and both the achievements and
        // leaderboards buttons are not interactable.
        Assert.False(panel.switchOn.GetComponent<Image>().enabled);
        Assert.False(panel.achievementsButton.interactable);
        Assert.False(panel.leaderboardsButton.interactable);

        Program.Command("tab Help");
        // FindObjectOfType skips inactive objects, so the panel is found only while the Stats tab
        // is shown.
        Assert.Null(Object.FindObjectOfType<PlayGamePanel>());
    }

    [Fact]
    public void VersionLabelShowsTheVersion()
    {
        Program.Command("tab Settings");
        Assert.Equal("Version 1.0.0", Label("Version Text"));
    }
}
