/*
 * Checks the hidden levels by driving the game with text commands and reading its printed screen.
 * A test reaches a level in one of two ways. Enter opens one directly. WinChapterEnd wins a
 * chapter's last level so that the reminder dialog offers the next one. As these tests use them,
 * levels 1 and 4 are find-the-spot levels, 2 is a memory level and 3 is a selection level.
 * LevelManager's NewModeCurrentLevel picks which level opens, and a win moves it on by one.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

public class HiddenLevelTests : GameTest
{
    /// <summary>Closes the daily reward, then opens the NewModeGame scene at the given hidden level.</summary>
    void Enter(int level)
    {
        // "back" closes the daily reward dialog, which otherwise holds game time still, so the
        // clock-based waits below would not advance.
        Run("back", "wait 1");
        // The level must be set before navigating, because GotoHiddenLevel opens the scene for
        // whatever level is current at that moment.
        Set("LevelManager.Instance.NewModeCurrentLevel", level);
        Run("call SceneNavigator.GotoHiddenLevel");
    }

    int Clock()
    {
        // Takes the first number after "text timeText: ". If the timer is not on screen, the group
        // is empty and int.Parse throws FormatException.
        return int.Parse(Regex.Match(Screen, @"text timeText: (\d+)").Groups[1].Value);
    }

    /// <summary>In retention test mode (remote config) wins the last level of the chapter, past its ending, and presses next.</summary>
    void WinChapterEnd(int chapter = 1)
    {
        // Environment variables are process-wide and outlive the per-test load context, so the old
        // value is kept here and put back in the finally block.
        string config = Environment.GetEnvironmentVariable("GAME_REMOTE_CONFIG");
        Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG", "{\"retention_test_mode\":1}");
        try
        {
            // The five taps are the spots this test expects to win level 3 of the chapter. The
            // "wait 6" lets the chapter ending play before continue is pressed.
            Run("call SceneNavigator.GotoLevel " + chapter + " 3", "wait 2",
                "tap PictureArea -300 200", "tap PictureArea 250 150", "tap PictureArea 0 -50",
                "tap PictureArea -200 -250", "tap PictureArea 350 -200", "wait 6", "click continueButton");
            // Checking for the win dialog here makes a missed tap fail at this point, not later as
            // a missing reminder.
            Assert.Contains("WinDialog", Screen);
            Run("call WinDialog.OnNextClick");
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG", config);
        }
    }

    [Fact]
    public void ReminderOffersTheHiddenLevelAndPlayOpensIt()
    {
        // With level 2 set, the reminder offers that level, whose question "Which glass was hers?"
        // is also the memory level's top text.
        Run("back", "wait 1");
        Set("LevelManager.Instance.NewModeCurrentLevel", 2);
        WinChapterEnd();
        Assert.Contains("NewModeReminderDialog", Screen);
        Assert.Contains("text titleText: Which glass was hers?", Screen);
        Run("call NewModeReminderDialog.OnPlayClicked");
        Assert.Contains("scene: NewModeGame", Screen);
        Assert.Contains("text topText: Which glass was hers?", Screen);
    }

    [Fact]
    public void FindModeClockRunsAndFindingTheSpotWins()
    {
        Enter(1);
        // After 3 s the clock reads 25 to 29, so it started near 30. The range leaves room for
        // scene-load timing.
        Run("wait 3");
        int clock = Clock();
        Assert.InRange(clock, 25, 29);
        // This tap misses the spot: the clock keeps running and no result shows. The tap at
        // 150,-100 is the spot.
        Run("tap PictureFindArea -300 200", "wait 2");
        Assert.True(Clock() < clock);
        Assert.DoesNotContain("NewModeResultDialog", Screen);
        Run("tap PictureFindArea 150 -100", "wait 2");
        Assert.Contains("text titleText: CORRECT ANSWER", Screen);
    }

    [Fact]
    public void FindModeRunningOutFailsAndTheSpotNoLongerWins()
    {
        Enter(4);
        Assert.Contains("text topText: Find the hidden key.", Screen);
        // The 31-second wait outlasts the roughly 30-second clock, so the level fails and the
        // timer text is removed.
        Run("wait 31");
        Assert.Contains("text titleText: WRONG ANSWER", Screen);
        Assert.DoesNotContain("timeText", Screen);
        // The game over blocks the picture: a late tap on the spot brings no win.
        Run("tap PictureFindArea -200 250", "wait 3");
        Assert.DoesNotContain("CORRECT ANSWER", Screen);
    }

    [Fact]
    public void FindModePauseBlocksThePictureAndStopsTheClock()
    {
        Enter(1);
        // Pausing 2 s in freezes the clock, and taps on the picture are ignored until continue is
        // clicked.
        Run("wait 2", "call NewModeGameController.OnPauseClick");
        int clock = Clock();
        Run("tap PictureFindArea 150 -100", "wait 3");
        Assert.Equal(clock, Clock());
        Assert.DoesNotContain("NewModeResultDialog", Screen);
        Run("click btnContinue", "wait 2");
        Assert.DoesNotContain("NewModeResultDialog", Screen);
        Assert.True(Clock() < clock);
        Run("tap PictureFindArea 150 -100", "wait 2");
        Assert.Contains("text titleText: CORRECT ANSWER", Screen);
    }

    [Fact]
    public void MemoryModeShowsThePictureThenTheQuestionAndPicksWinOrFail()
    {
        Enter(2);
        Run("wait 2");
        // At first the clock counts the short time the picture is shown: about 9 left after 2 s.
        // Once that runs out, the question starts a fresh 30-second clock.
        Assert.InRange(Clock(), 7, 9);
        // While the picture is to be remembered, a pick counts for nothing.
        Run("tap NewModePictureArea -300 0", "wait 2");
        Assert.DoesNotContain("NewModeResultDialog", Screen);
        Run("wait 6");
        Assert.Equal(30, Clock());
        Run("tap NewModePictureArea -300 0", "wait 2");
        Assert.Contains("text titleText: CORRECT ANSWER", Screen);

        // Waiting 11 s passes the picture phase of the replayed level. The right-hand pick is the
        // wrong answer.
        Run("call SceneNavigator.GotoHiddenLevel", "wait 11", "tap NewModePictureArea 300 0", "wait 2");
        Assert.Contains("text titleText: WRONG ANSWER", Screen);
    }

    [Fact]
    public void SelectionModeShowsTheOptionsThenTheRightOneWinsAndAWrongOneFails()
    {
        Enter(3);
        // The options show one at a time, about 4 s each: neighbour, postman, brother, then the
        // question.
        Run("wait 3");
        Assert.Contains("text description: The neighbour", Screen);
        // Picking waits until every option has been shown.
        Run("tap SelectionModeGameArea 0 0", "wait 2");
        Assert.DoesNotContain("NewModeResultDialog", Screen);
        Assert.Contains("text description: The postman", Screen);
        Run("wait 4");
        Assert.Contains("text description: Her brother", Screen);
        Run("wait 4");
        Assert.Contains("text description: Who was at the door?", Screen);
        Run("tap SelectionModeGameArea 0 0", "wait 2");
        Assert.Contains("text titleText: CORRECT ANSWER", Screen);

        // "wait 14" covers all three options and the start of the question, so the tap counts as a
        // pick.
        Run("call SceneNavigator.GotoHiddenLevel", "wait 14", "tap SelectionModeGameArea 300 0", "wait 2");
        Assert.Contains("text titleText: WRONG ANSWER", Screen);
    }

    [Fact]
    public void ResultAfterAWinNextMovesOnAndTheLastLevelEndsTheMode()
    {
        Enter(1);
        // A win followed by continue returns to Chapters and moves the level from 1 to 2.
        Run("tap PictureFindArea 150 -100", "wait 4", "click continueBtn");
        Assert.Contains("scene: Chapters", Screen);
        Assert.Equal(2, Value("LevelManager.Instance.NewModeCurrentLevel"));
        Assert.False((bool)Value("LevelManager.Instance.IsNewModeLevelEnd()"));

        // Level 4 is the last. Winning it sets the level to 5, one past the end.
        Set("LevelManager.Instance.NewModeCurrentLevel", 4);
        Run("call SceneNavigator.GotoHiddenLevel", "tap PictureFindArea -200 250", "wait 4", "click continueBtn");
        Assert.Equal(5, Value("LevelManager.Instance.NewModeCurrentLevel"));
        // With every hidden level played, a chapter's end offers none and leads to the chapters.
        WinChapterEnd();
        Assert.DoesNotContain("NewModeReminderDialog", Screen);
        Assert.Contains("scene: Chapters", Screen);
    }

    [Fact]
    public void ResultAfterAFailRetryReplaysGiveUpLeavesAndTheAnswerShows()
    {
        Enter(2);
        // The tap at 0,0 is the wrong pick after the 11-second picture phase.
        Run("wait 11", "tap NewModePictureArea 0 0", "wait 2");
        // The first failure offers only retry and give up.
        Assert.Contains("buttons: largeRetryBtn, cancleBtn", Screen);
        // After a retry the memory phase plays again, hence the second "wait 11".
        Run("click largeRetryBtn", "wait 11");
        Assert.Contains("scene: NewModeGame", Screen);
        Assert.Contains("text topText: Which glass was hers?", Screen);
        Assert.DoesNotContain("NewModeResultDialog", Screen);

        Run("tap NewModePictureArea 0 0", "wait 3");
        // A second failure adds the answer button to retry and give up.
        Assert.Contains("buttons: retryBtn, answerBtn, cancleBtn", Screen);
        Run("click answerBtn");
        Assert.Contains("NewModeAnswerDialog", Screen);
        Assert.Contains("text answerText: Hers was the first glass.", Screen);
        Run("back", "click cancleBtn");
        Assert.Contains("scene: Chapters", Screen);
    }

    [Fact]
    public void TheThirdAndFourthChaptersOfferTheSelectionAndTheLastFindLevel()
    {
        Run("back", "wait 1", "call CPlayerPrefs.SetBool strategy_notification_guide_shown true");
        Set("LevelManager.Instance.NewModeCurrentLevel", 3);
        WinChapterEnd(3);
        Assert.Contains("text titleText: Who was at the door?", Screen);
        // "wait 14" lets every option show before the right pick at 0,0.
        Run("call NewModeReminderDialog.OnPlayClicked", "wait 14", "tap SelectionModeGameArea 0 0", "wait 2");
        Assert.Contains("text titleText: CORRECT ANSWER", Screen);
        Run("wait 2", "click continueBtn");

        WinChapterEnd(4);
        Assert.Contains("text titleText: Find the hidden key.", Screen);
        Run("call NewModeReminderDialog.OnPlayClicked", "wait 2", "tap PictureFindArea -200 250", "wait 2");
        Assert.Contains("text titleText: CORRECT ANSWER", Screen);
        Run("wait 2", "click continueBtn");
        // Winning level 4 from chapter 4's reminder leaves the mode at its end.
        Assert.True((bool)Value("LevelManager.Instance.IsNewModeLevelEnd()"));
    }
}
