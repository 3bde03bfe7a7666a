// The Home screen, its settings and quit dialogs, and the scene changes Home -> Chapters -> Levels -> back.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class HomeTests : GameTest
{
    /// <summary>The music track playing, or "none".</summary>
    string Music
    {
        get
        {
            // musicSource is read from a member of SoundManager through GameTest.Value. Its result
            // is null when no source exists, and that case counts as "none".
            dynamic source = Value("SoundManager.musicSource");
            return source != null && source.isPlaying ? (string)source.clip.name : "none";
        }
    }

    /// <summary>
    /// Reads the screen's last line, which must begin with "buttons: ". "buttons: settingsButton,
    /// playButton" gives those two names. A bare "buttons: " gives an empty array because empty
    /// entries are dropped.
    /// </summary>
    string[] Buttons => Screen.Split('\n').Last().Substring("buttons: ".Length).Split(", ", StringSplitOptions.RemoveEmptyEntries);

    /// <summary>Closes the daily reward dialog and lets the home intro (2 s) and the fade-in end.</summary>
    void CloseRewardAndWaitForIntro()
    {
        // "wait 3" covers the 2-second intro plus the fade-in of the buttons.
        Run("back", "wait 3");
    }

    [Fact]
    public void HomeOpensWithMusicAndFadesInItsButtonsAfterTheIntro()
    {
        Assert.StartsWith("scene: Home", Screen);
        Assert.Contains("dialogs: RewardDialog", Screen);
        Assert.Equal("home_music", Music);
        // The reward dialog stops game time, so the intro waits: no button shows yet.
        Run("wait 5");
        Assert.Empty(Buttons);

        // One second after the reward closes, the 2-second intro has not ended, so play is still
        // hidden.
        Run("back", "wait 1");
        Assert.DoesNotContain("playButton", Buttons);
        Run("wait 2");
        Assert.Equal(new[] { "settingsButton", "playButton", "coinGroupButton", "energyGroupButton" }, Buttons);
        dynamic home = Find("HomeController");
        Assert.Equal(1f, (float)home.playButton.GetComponent("CanvasGroup").alpha);
        Assert.Equal(1f, (float)home.energyGroupButton.GetComponent("CanvasGroup").alpha);
        // The default config asks for the server-driven challenge: its button stays hidden.
        Assert.False((bool)home.challengeButton.gameObject.activeSelf);
    }

    [Fact]
    public void BackOpensTheQuitDialogAndQuitEndsTheProgram()
    {
        CloseRewardAndWaitForIntro();
        Run("back");
        Assert.Contains("dialogs: QuitDialog", Screen);

        Run("click btnBack");
        // An empty "dialogs:" line means the quit dialog closed without requesting quit.
        Assert.Contains("dialogs: \n", Screen);
        Assert.False((bool)Value("EngineHost.QuitRequested"));

        Run("back", "click btnQuit");
        Assert.True((bool)Value("EngineHost.QuitRequested"));
    }

    [Fact]
    public void ChallengeButtonShowsOnlyWithAConfiguredTypeAndTwoChaptersPassed()
    {
        string Start(string config, int passedChapter)
        {
            // This edits the prefs file that earlier runs wrote into the shared data folder, so
            // the restarted game reads the new passed_chapter. It needs that file to hold an
            // "ints" object.
            var prefsPath = Path.Combine(dataPath, "prefs.json");
            var prefs = JsonNode.Parse(File.ReadAllText(prefsPath));
            prefs["ints"]["passed_chapter"] = passedChapter;
            File.WriteAllText(prefsPath, prefs.ToJsonString());
            Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG", config);
            try
            {
                Restart();
                Run("wait 3");
            }
            finally
            {
                // Cleared right after the restart, so only that start reads the config.
                Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG", null);
            }
            return string.Join(" ", Buttons);
        }

        // The four cases: type 1 with two chapters shows the button. Type 2 with one chapter, type
        // 0 with three, and no type with three all hide it.
        Assert.Contains("challengeButton", Start("{\"challenge_type\":1}", 2));
        Assert.Equal("Diminishing", Value("ChallengeController.challengeType").ToString());
        Assert.Equal(1f, (float)Find("HomeController").challengeButton.GetComponent("CanvasGroup").alpha);
        Assert.DoesNotContain("challengeButton", Start("{\"challenge_type\":2}", 1));
        Assert.DoesNotContain("challengeButton", Start("{\"challenge_type\":0}", 3));
        Assert.DoesNotContain("challengeButton", Start("", 3));
    }

    [Fact]
    public void SettingsTogglesAreKeptAfterARestartAndBackClosesTheDialogFirst()
    {
        CloseRewardAndWaitForIntro();
        Run("call HomeController.OnSettingsClicked");
        Assert.Equal("home_music", Music);
        // Turning both sound and music off sets isQuiet and stops the home music.
        Run("click btnSound", "click btnMusic");
        Assert.True((bool)Value("SoundManager.isQuiet"));
        Assert.Equal("none", Music);

        // The back key closes the settings dialog, not the page: no quit dialog.
        Run("back");
        // The back key closes the settings dialog and leaves the page as it was, so no quit dialog
        // opens.
        Assert.Contains("dialogs: \n", Screen);

        // Restart loads the game afresh on the same data folder, so the toggles must come back
        // from saved data.
        Restart();
        Run("wait 3");
        Assert.True((bool)Value("SoundManager.isQuiet"));
        Assert.Equal("none", Music);
        Run("call HomeController.OnSettingsClicked");
        dynamic settings = Find("SettingDialog");
        Assert.True((bool)settings.soundOff.activeSelf);
        Assert.False((bool)settings.soundOn.activeSelf);
        Assert.True((bool)settings.musicOff.activeSelf);

        Run("click btnMusic", "click btnSound");
        Assert.Equal("home_music", Music);
        Assert.False((bool)Value("SoundManager.isQuiet"));
        // The first back closes settings and the second opens the quit dialog.
        Run("back", "back");
        Assert.Contains("dialogs: QuitDialog", Screen);
    }

    [Fact]
    public void ScenesChangeFromHomeToChaptersToLevelsAndBack()
    {
        CloseRewardAndWaitForIntro();
        Run("call SceneNavigator.GotoChapterList");
        Assert.StartsWith("scene: Chapters", Screen);
        Assert.Null(Find("HomeController"));
        Assert.Null(Find("HomeAnim"));

        Run("click Chapter_1");
        Assert.StartsWith("scene: Levels", Screen);
        Assert.Contains("text titleText: The First Lie", Screen);
        Assert.Null(Find("ChaptersController"));
        // The home music keeps playing across the scene changes.
        Assert.Equal("home_music", Music);

        Run("back");
        Assert.StartsWith("scene: Chapters", Screen);
        Assert.Null(Find("LevelsController"));
        Run("back");
        Assert.StartsWith("scene: Home", Screen);
        Assert.Null(Find("ChaptersController"));
        Assert.Contains("playButton", Buttons);
        // What the first Home load keeps across scenes is there once, and the fade cover is gone.
        Assert.Single(((IEnumerable)Value("EngineHost.LiveObjects")).Cast<dynamic>(), go => go.GetComponent("StoryAssetsManager") != null);
        Assert.Equal(0f, (float)Find("TransitionHelper").GetComponent("CanvasGroup").alpha);
    }

    [Fact]
    public void OpenedFromAHintNotificationTheGameStartsTheLevelWithAFreeHint()
    {
        // Set only around the restart, since the environment variable is shared with every later
        // test in the process.
        Environment.SetEnvironmentVariable("GAME_NOTIFICATION", "hint");
        try
        {
            Restart();
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_NOTIFICATION", null);
        }
        Run("wait 1");
        Assert.StartsWith("scene: Game", Screen);
        Assert.Equal(1, Value("UserStrategy.GetFreeHint()"));
    }
}
