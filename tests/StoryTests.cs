// Story levels: the chapter and level lists, playing a level (differences, wrong taps, win, next),
// hints, pause, time out and relive, played through the example host.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class StoryTests : GameTest
{
    /// <summary>The five differences of every level prefab in the scene table.</summary>
    static readonly string[] Diffs = { "-300 200", "250 150", "0 -50", "-200 -250", "350 -200" };

    /// <summary>A tap on each difference.</summary>
    static readonly string[] FindAllTaps = Diffs.Select(d => "tap PictureArea " + d).ToArray();

    string[] Buttons => Screen.Split('\n').Last().Substring("buttons: ".Length).Split(", ", StringSplitOptions.RemoveEmptyEntries);

    float TimeLeft => (float)Find("BottomBar").GetTimeLeft();

    int Coins => (int)Value("WalletManager.Instance.Coins");

    /// <summary>Where the hint magnifier marks the picture, or "none".</summary>
    string Mark => Find("HintMagnifier") is object m
        ? FormattableString.Invariant($"{(float)((dynamic)m).transform.anchoredPosition.x} {(float)((dynamic)m).transform.anchoredPosition.y}") : "none";

    bool HintVideoOnEnd => Find("GameController") is object c
        && (bool)Field(c, "shouldPlayHintVideoOnEnd");

    float Zoom => (float)Find("PictureArea").rawImage.rectTransform.localScale.x;

    /// <summary>The music track playing, or "none".</summary>
    string Music
    {
        get
        {
            dynamic source = Value("SoundManager.musicSource");
            return source != null && source.isPlaying ? (string)source.clip.name : "none";
        }
    }

    /// <summary>Closes the daily reward (300 coins) and starts level 1 of chapter 1 from Home, past its opening.</summary>
    void PlayFirstLevel()
    {
        Run("back", "wait 1", "call HomeController.OnPlayButtonClicked");
        Assert.Contains("text titleText: The First Lie", Screen);
        Run("click continueButton");
    }

    void FindAll()
    {
        Run(FindAllTaps);
    }

    /// <summary>Writes the saved progress and starts the program again on it.</summary>
    void SaveProgress(int passedChapter, int passedLevel, int currentChapter, int currentLevel)
    {
        var path = Path.Combine(dataPath, "prefs.json");
        var prefs = JsonNode.Parse(File.ReadAllText(path));
        prefs["ints"]["passed_chapter"] = passedChapter;
        prefs["ints"]["passed_lvl"] = passedLevel;
        prefs["ints"]["current_chapter"] = currentChapter;
        prefs["ints"]["current_lvl"] = currentLevel;
        File.WriteAllText(path, prefs.ToJsonString());
        Restart();
    }

    [Fact]
    public void ListsShowChaptersAndLevelsLockedOrOpenBySavedProgress()
    {
        Run("back", "wait 1", "call SceneNavigator.GotoChapterList");
        Assert.Contains("text energyCount: 5", Screen);
        Assert.Contains("Chapter_1", Buttons);
        Assert.DoesNotContain("Chapter_2", Buttons);
        Run("click Chapter_1");
        Assert.Contains("text text: 300", Screen);
        Assert.Equal(new[] { "Level_1" }, Buttons.Where(b => b.StartsWith("Level_")));
        // A locked level neither takes a click nor starts when its handler runs.
        Assert.Throws<ArgumentException>(() => Run("click Level_2"));
        Run("call LevelCell.OnCellClicked");
        Assert.StartsWith("scene: Levels", Screen);

        SaveProgress(1, 1, 2, 2);
        Run("wait 2", "call SceneNavigator.GotoChapterList");
        Assert.Contains("Chapter_1", Buttons);
        Assert.Contains("Chapter_2", Buttons);
        Run("click Chapter_2");
        Assert.Contains("text titleText: The Second Secret", Screen);
        Assert.Equal(new[] { "Level_1", "Level_2" }, Buttons.Where(b => b.StartsWith("Level_")));
        Run("back", "click Chapter_1");
        Assert.Equal(new[] { "Level_1", "Level_2", "Level_3" }, Buttons.Where(b => b.StartsWith("Level_")));

        Run("click Level_3");
        Assert.StartsWith("scene: Game", Screen);
        Assert.Equal(1, Value("LevelManager.Instance.CurrentChapter"));
        Assert.Equal(3, Value("LevelManager.Instance.CurrentLevel"));
    }

    [Fact]
    public void PlayingMarksAndCountsDifferencesWrongTapsCostTimeAndFindingAllWins()
    {
        PlayFirstLevel();
        float before = TimeLeft;
        Run("tap PictureArea 100 100");
        Assert.InRange(before - TimeLeft, 30.9f, 31.1f);
        Assert.Contains("text countText: 0/5", Screen);

        Run("tap PictureArea " + Diffs[0]);
        Assert.Contains("text countText: 1/5", Screen);
        Assert.Equal(1, (int)Find("PictureArea").GetCorrects().Count);
        // A found difference tapped again is neither counted nor punished.
        before = TimeLeft;
        Run("tap PictureArea " + Diffs[0]);
        Assert.Contains("text countText: 1/5", Screen);
        Assert.InRange(before - TimeLeft, 0.9f, 1.1f);

        FindAll();
        Assert.Contains("text countText: 5/5", Screen);
        Assert.Equal(5, (int)Find("PictureArea").GetCorrects().Count);
        Run("wait 4");
        Assert.Contains("dialogs: WinDialog", Screen);
        Assert.Equal(324, Coins);
        Assert.Equal(1, Value("LevelManager.Instance.PassedLevel"));

        Run("call WinDialog.OnNextClick", "wait 1");
        Assert.StartsWith("scene: Game", Screen);
        Assert.Contains("text countText: 0/5", Screen);
        Assert.Equal(2, Value("LevelManager.Instance.CurrentLevel"));

        // The progress is saved: a new start goes on at level 2.
        Restart();
        Assert.Equal(1, Value("LevelManager.Instance.PassedLevel"));
        Assert.Equal(2, Value("LevelManager.Instance.CurrentLevel"));
    }

    [Fact]
    public void TheLastLevelOfAChapterOpensTheNextAndAReplayAddsNothing()
    {
        Run("back", "wait 1");
        SaveProgress(0, 2, 1, 3);
        Run("call HomeController.OnPlayButtonClicked", "wait 1");
        FindAll();
        // The chapter's story ending comes first, then the win.
        Run("wait 4");
        Assert.Contains("dialogs: \n", Screen);
        Assert.NotNull(Find("StoryEnding"));
        Run("click continueButton");
        Assert.Contains("WinDialog", Screen);
        Assert.Equal(324, Coins);
        Assert.Equal(1, Value("LevelManager.Instance.PassedChapter"));
        Assert.Equal(0, Value("LevelManager.Instance.PassedLevel"));
        Run("call WinDialog.OnNextClick", "wait 1");
        Assert.Contains("text titleText: The Second Secret", Screen);
        Assert.Equal(2, Value("LevelManager.Instance.CurrentChapter"));

        // Winning a level of a passed chapter again pays nothing and moves no progress.
        Run("call SceneNavigator.GotoLevel 1 2", "wait 2");
        FindAll();
        Run("wait 4");
        Assert.Contains("WinDialog", Screen);
        Assert.Equal(324, Coins);
        Assert.Equal(1, Value("LevelManager.Instance.PassedChapter"));
        Assert.Equal(0, Value("LevelManager.Instance.PassedLevel"));
    }

    [Fact]
    public void HintZoomsToAndMarksTheNextUnfoundDifference()
    {
        PlayFirstLevel();
        Run("call UserStrategy.AddFreeHint 1", "tap PictureArea " + Diffs[0], "wait 5", "call GameController.OnHintClick");
        Assert.Equal(0, Value("UserStrategy.GetFreeHint()"));
        // The hint button no longer shows a free hint.
        dynamic badge = Field(Find("HintButton"), "freeHint");
        Assert.False((bool)badge.gameObject.activeSelf);
        Assert.Equal("250 150", Mark);
        Assert.Equal(2f, Zoom);
        // The zoom centres the hinted difference: a tap at the centre finds it, the mark goes and the picture zooms out.
        Run("tap PictureArea 0 0");
        Assert.Contains("text countText: 2/5", Screen);
        Assert.Equal("none", Mark);
        Assert.Equal(1f, Zoom);

        // Once one hint is paid for, the level's later hints are free.
        Run("wait 5", "call GameController.OnHintClick");
        Assert.Equal("0 -50", Mark);
        Assert.False(HintVideoOnEnd);

        // Without a free hint the hint is given at once and its video is kept for the end of the level.
        Run("call SceneNavigator.GotoLevel 1 2", "wait 5", "call GameController.OnHintClick");
        Assert.Equal("-300 200", Mark);
        Assert.True(HintVideoOnEnd);
        Run("call GameController.OnGetCoinsClick");
        Assert.Contains("dialogs: GetCoinsDialog", Screen);
    }

    [Fact]
    public void PauseStopsTheClockAndKeepsTheSwitchesAndLeavingCostsAHeartAfterThirtySeconds()
    {
        PlayFirstLevel();
        Run("wait 2", "call GameController.OnPauseClick");
        float paused = TimeLeft;
        // The pause dialog takes the taps.
        Run("wait 5", "tap PictureArea " + Diffs[0]);
        Assert.Equal(paused, TimeLeft);
        Assert.Contains("text countText: 0/5", Screen);
        Run("click btnSound", "click btnMusic", "click btnContinue", "wait 1");
        Assert.InRange(paused - TimeLeft, 0.5f, 2.1f);
        Assert.True((bool)Value("SoundManager.isQuiet"));
        Assert.Equal("none", Music);

        // Before 30 seconds of play, home leaves at once and free.
        Run("call GameController.OnPauseClick", "click btnHome", "wait 1");
        Assert.StartsWith("scene: Home", Screen);
        Assert.Equal(5, Value("WalletManager.Instance.Hearts"));

        Restart();
        Run("call SceneNavigator.GotoLevel 1 2", "wait 3");
        Assert.True((bool)Value("SoundManager.isQuiet"));
        Assert.Equal("none", Music);
        Run("call GameController.OnPauseClick", "click btnMusic");
        Assert.Equal("level_music", Music);

        // Later the level list asks first, and quitting takes a heart.
        Run("click btnContinue", "wait 30", "call GameController.OnPauseClick", "click btnLevelList");
        Assert.Contains("dialogs: QuitGameDialog", Screen);
        Run("call QuitGameDialog.OnQuitGameClick", "wait 1");
        Assert.StartsWith("scene: Levels", Screen);
        Assert.Equal(4, Value("WalletManager.Instance.Hearts"));
    }

    [Fact]
    public void TimeOutOffersTimeForCoinsOnceAndRefusingFailsAndRetryCostsAHeart()
    {
        PlayFirstLevel();
        Run("wait 121");
        Assert.Contains("dialogs: TimeOutDialog", Screen);
        dynamic offer = Find("TimeOutDialog");
        Assert.True((bool)offer.consumeCoinButton.activeSelf);
        Assert.False((bool)offer.videoButton.gameObject.activeSelf);
        Run("call TimeOutDialog.OnCloseClick");
        Assert.Contains("dialogs: FailureDialog", Screen);
        Assert.Equal(4, Value("WalletManager.Instance.Hearts"));

        Run("call FailureDialog.OnTryAgain", "wait 1", "click continueButton");
        Assert.Contains("dialogs: \n", Screen);
        Assert.InRange(TimeLeft, 118f, 120f);
        Run("wait 120", "call TimeOutDialog.OnAddTime");
        Assert.Equal(100, Coins);
        Assert.Contains("dialogs: \n", Screen);
        Assert.InRange(TimeLeft, 58f, 60f);

        // The offer comes once a level: the next time out fails at once.
        Run("wait 60");
        Assert.Contains("dialogs: FailureDialog", Screen);
        Assert.Equal(3, Value("WalletManager.Instance.Hearts"));
    }

    [Fact]
    public void TheFailureDialogsExtraTimeVideoGivesTheHeartBackAndResumesWithSixtySeconds()
    {
        PlayFirstLevel();
        Run("wait 121", "call TimeOutDialog.OnCloseClick");
        Assert.Contains("dialogs: FailureDialog", Screen);
        Assert.Equal(4, Value("WalletManager.Instance.Hearts"));
        Assert.True((bool)Find("FailureDialog").addTimeButton.interactable);

        Run("call FailureDialog.OnExtraTimeBtnClick", "wait 1");
        Assert.Contains("dialogs: \n", Screen);
        Assert.Equal(5, Value("WalletManager.Instance.Hearts"));
        Assert.InRange(TimeLeft, 58f, 60f);
        Run("tap PictureArea " + Diffs[0]);
        Assert.Contains("text countText: 1/5", Screen);
    }

    [Fact]
    public void EachGetCoinsVideoPaysOnceAndTheHintVideoAtTheLevelsEndPaysNothing()
    {
        PlayFirstLevel();
        Run("call GameController.OnGetCoinsClick", "call GetCoinsDialog.OnWatchClicked", "wait 1");
        Assert.Equal(500, Coins);
        Run("call GameController.OnGetCoinsClick", "wait 1");
        Assert.Equal(700, Coins);

        Run("call GameController.SetPlayHintVideoOnEnd");
        string output = Output(FindAllTaps.Append("wait 4").ToArray());
        Assert.Contains("rewarded video hint watched", output);
        Assert.Contains("\"watch_video_count\":2", output);
        Assert.Equal(724, Coins);
    }

    [Fact]
    public void AFoundCluePopsUpAndTheWinMarksItCollected()
    {
        Run("back", "wait 1");
        SaveProgress(0, 1, 1, 2);
        Run("call HomeController.OnPlayButtonClicked", "wait 1", "tap PictureArea " + Diffs[0]);
        Assert.Contains("text clueText: A ring that is not hers.", Screen);
        FindAll();
        Run("wait 5");
        Assert.Contains("dialogs: WinDialog", Screen);
        Assert.Equal(1, Value("UserStrategy.GetCurChapterClueCount()"));
        // The chapter's clues: level 2's collected, level 3's still to find.
        dynamic clues = Find("WinDialog").clues;
        Assert.Equal("imageCollectedPrefab(Clone)", (string)clues[0].transform.GetChild(0).name);
        Assert.Equal("imagePrefab(Clone)", (string)clues[1].transform.GetChild(0).name);
        Assert.False((bool)clues[2].gameObject.activeSelf);
    }
}
