/*
 * Drives the game's challenge mode end to end. Each test sets a challenge type in the
 * GAME_REMOTE_CONFIG environment variable, feeds scripted steps to Run, then checks Screen's text,
 * the saved prefs and values read by name. Live finds components among the engine's live objects
 * by reflection and returns them as dynamic. TapAnswer, Tiles and Clock build on Live and on the
 * screen text to find where to tap and to read the clock.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class ChallengeTests : GameTest, IDisposable
{
    /// <summary>
    /// Re-implementing IDisposable routes xUnit's per-test disposal here, so the inherited
    /// Dispose() has to be called by hand once the variable is cleared.
    /// </summary>
    void IDisposable.Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG", null);
        Dispose();
    }

    // The remote config's challenge type (empty: the defaults, which leave it to the server).
    static void Config(string challengeType)
    {
        // The type is inserted unquoted, so it must be a JSON literal: Config("2") sets
        // {"challenge_type":2}. An empty argument sets the variable to an empty string rather than
        // removing it.
        Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG", challengeType == "" ? "" : "{\"challenge_type\":" + challengeType + "}");
    }

    // BattleMain's challenge entry, with the daily reward taken first.
    void EnterFromBattleMain(string challengeType)
    {
        Config(challengeType);
        Run("back", "wait 2", "call HomeController.OnPhotoBattleClick2", "click challengeBtn");
    }

    // The last live, active component of that type.
    dynamic Live(string type)
    {
        object found = null;
        // GetComponent(string) is called on each object by reflection. A later match overwrites an
        // earlier one, so when several match, the last in LiveObjects order wins; null comes back
        // when none sits on an active object.
        foreach (object go in (IEnumerable)Value("EngineHost.LiveObjects"))
        {
            var c = go.GetType().GetMethod("GetComponent", new[] { typeof(string) }).Invoke(go, new object[] { type });
            if (c != null && (bool)go.GetType().GetProperty("activeInHierarchy").GetValue(go))
            {
                found = c;
            }
        }
        return found;
    }


    // Taps the round's answer tile, or a point dx beside it.
    void TapAnswer(float dx = 0)
    {
        dynamic items = Live("ChallengeInitItems");
        // The answer's world position is put into the items object's local space. With the stub
        // Transform this subtracts the items' position and divides by their lossyScale, ignoring
        // rotation. The invariant culture keeps a dot as the decimal separator: a local point (30,
        // -40) with dx 100 gives "tap ChallengeInitItems 130 -40".
        var p = items.transform.InverseTransformPoint(items.answer.position);
        Run(string.Format(CultureInfo.InvariantCulture, "tap ChallengeInitItems {0} {1}", (float)p.x + dx, (float)p.y));
    }

    // The round's tiles as the screen lists them: item name and point; the first is the item to find.
    (string Name, string Point)[] Tiles()
    {
        // If no title matches, the item is empty and the ordering below changes nothing.
        string screen = Screen, item = Regex.Match(screen, @"Find The (\w+)\n").Groups[1].Value;
        // The sort key is false for tiles named like the item, so those come first; OrderBy is
        // stable, so the rest keep their screen order. For item Cat over tiles Dog, Cat, Hat, this
        // gives Cat, Dog, Hat.
        return Regex.Matches(screen, @"tile (\w+): (\S+ \S+)\n").Select(m => (m.Groups[1].Value, m.Groups[2].Value))
            .OrderBy(t => t.Item1 != item).ToArray();
    }

    /// <summary>
    /// The pattern allows a negative reading; with no digitTime line the group is empty and
    /// int.Parse throws.
    /// </summary>
    int Clock => int.Parse(Regex.Match(Screen, @"text digitTime: (-?\d+)").Groups[1].Value);

    [Fact]
    public void DiminishingRoundScoresSavesBestAndLoadsNextWithClockReset()
    {
        Config("1");
        // passed_chapter is written into the saved prefs file before Restart, so the restarted
        // game starts from that value.
        var path = Path.Combine(dataPath, "prefs.json");
        var prefs = JsonNode.Parse(File.ReadAllText(path));
        prefs["ints"]["passed_chapter"] = 2;
        File.WriteAllText(path, prefs.ToJsonString());
        Restart();
        Run("back", "wait 4", "click challengeButton", "wait 5");
        Assert.StartsWith("scene: Challenge", Screen);
        Assert.Matches(@"text title: Find The [A-Z][a-z]+\n", Screen);
        Assert.InRange(Clock, 13, 15);
        object round = Live("ChallengeInitItems");

        // The tiles stand at distinct cells, and the named item's tile scores.
        var tiles = Tiles();
        Assert.Equal(tiles.Length, tiles.Select(t => t.Point).Distinct().Count());
        Run("tap ChallengeInitItems " + tiles[0].Point);
        Assert.Contains("text ScoreText: SCORE: 1", Screen);
        Run("wait 1");
        Assert.NotSame(round, (object)Live("ChallengeInitItems"));
        Assert.InRange(Clock, 19, 20);

        // The next run reads the best score saved.
        TapAnswer(100);
        // The tap 100 units beside the answer is expected to miss. Once the timeout dialog is
        // closed, the mode is entered again through challengeButton.
        Run("wait 2", "call ChallengeTimeOutDialog.OnCloseClicked", "wait 2", "click challengeButton", "wait 1");
        // Tiles()[1] is not the named item unless that name appears twice, so this first-round tap
        // misses: the run ends at 0 while the best stays 1.
        Run("tap ChallengeInitItems " + Tiles()[1].Point);
        Run("wait 2");
        Assert.Contains("text scoreText: 0", Screen);
        Assert.Contains("text bestScoreText: BEST: 1", Screen);
    }

    [Fact]
    public void EveryThirdPointMakesDiminishingRoundsSmaller()
    {
        EnterFromBattleMain("1");
        // A fresh round is read before each of four hits, so the fourth value, taken after three
        // points, is the first reduced one.
        float Scale() => (float)Field(Live("ChallengeInitItems"), "scaleValue");
        var scales = new float[4];
        for (int i = 0; i < 4; i++)
        {
            scales[i] = Scale();
            TapAnswer();
            Run("wait 1");
        }
        // Floats are compared within 0.001, so a 0.9 reached by float arithmetic still matches.
        Assert.Equal(new[] { 1f, 1f, 1f, 0.9f }, scales, (a, b) => Math.Abs(a - b) < 0.001f);
        Assert.Contains("SCORE: 4", Screen);
    }

    [Fact]
    public void TimingRightTapAddsTwoSecondsAndLoadsTheNextRound()
    {
        EnterFromBattleMain("2");
        Run("wait 5");
        int before = Clock;
        Assert.InRange(before, 53, 55);
        object round = Live("ChallengeInitItems");
        TapAnswer();
        Run("wait 1.1");
        // 1.1 seconds after the hit, the clock shows exactly two more than before it; three
        // seconds later it lies at most two below the earlier reading.
        Assert.Equal(before + 2, Clock);
        Run("wait 1");
        Assert.NotSame(round, (object)Live("ChallengeInitItems"));
        Run("wait 3");
        Assert.InRange(Clock, before - 2, before);
    }

    [Fact]
    public void FailShowsScoresReviveResumesOnceAndCloseEndsTheRun()
    {
        EnterFromBattleMain("1");
        TapAnswer();
        Run("wait 1");
        // A wrong tap stops the clock and flashes the answer, then the run fails.
        TapAnswer(100);
        // The dialog is not shown at the moment of the wrong tap; it appears two seconds later,
        // with the one point scored and the best raised to 1.
        Assert.DoesNotContain("ChallengeTimeOutDialog", Screen);
        Run("wait 2");
        Assert.Contains("dialogs: ChallengeTimeOutDialog", Screen);
        Assert.Contains("text scoreText: 1", Screen);
        Assert.Contains("text bestScoreText: BEST: 1", Screen);
        Assert.True((bool)Live("ChallengeTimeOutDialog").reviveButton.activeSelf);

        Run("call ChallengeTimeOutDialog.OnReviveClicked", "wait 4");
        Assert.Contains("dialogs: \n", Screen);
        Assert.InRange(Clock, 15, 17);

        // The clock runs out: no second revive; closing ends the run.
        Run("wait 20");
        Assert.Contains("dialogs: ChallengeTimeOutDialog", Screen);
        Assert.Contains("text scoreText: 1", Screen);
        Assert.False((bool)Live("ChallengeTimeOutDialog").reviveButton.activeSelf);
        Run("call ChallengeTimeOutDialog.OnCloseClicked", "wait 1");
        Assert.StartsWith("scene: Home", Screen);
    }

    [Fact]
    public void ReachingTheRewardScoreGivesAHeartAndTheDailyCountStartsAnewEachDay()
    {
        // Five hearts were won yesterday.
        Run("call CPlayerPrefs.SetString challenge_reward_time " + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"),
            "call CPlayerPrefs.SetInt challenge_reward_count 5");
        EnterFromBattleMain("2");
        for (int i = 0; i < 10; i++)
        {
            TapAnswer();
            Run("wait 1.5");
        }
        TapAnswer(100);
        Run("wait 3");
        Assert.Contains("text scoreText: 10", Screen);
        int hearts = (int)Value("WalletManager.Instance.Hearts");
        Run("call ChallengeTimeOutDialog.OnCloseClicked", "wait 3");
        Assert.StartsWith("scene: Home", Screen);
        Assert.Equal(hearts + 1, Value("WalletManager.Instance.Hearts"));
        var prefs = JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, "prefs.json")));
        // The saved count is 1, not 6, so yesterday's count was not carried into today.
        Assert.Equal(1, (int)prefs["ints"]["challenge_reward_count"]);
    }

    [Fact]
    public void PauseStopsTheClockAndContinueRestartsIt()
    {
        EnterFromBattleMain("1");
        Run("back");
        Assert.Contains("dialogs: PauseDialog", Screen);
        int paused = Clock;
        Run("wait 5");
        Assert.Equal(paused, Clock);
        // No hint while paused.
        Run("call ChallengeController.OnHintClick");
        Assert.DoesNotContain("UnlockHintDialog", Screen);

        Run("click btnContinue", "wait 3");
        Assert.Contains("dialogs: \n", Screen);
        // Continuing and waiting three seconds lowers the clock by 3 or 4 from the paused reading.
        Assert.InRange(Clock, paused - 4, paused - 3);
    }

    [Fact]
    public void HintForCoinsMarksTheAnswerAndTooFewCoinsOpenGetCoins()
    {
        EnterFromBattleMain("1");
        Run("call ChallengeController.OnHintClick");
        Assert.Contains("dialogs: UnlockHintDialog", Screen);
        // With a price of 100, unlocking leaves 200 coins, and the magnifier's parent is the
        // round's answer.
        Assert.Contains("text priceText: 100", Screen);
        Run("call UnlockHintDialog.OnUnlockClicked");
        Assert.Equal(200, Value("WalletManager.Instance.Coins"));
        dynamic items = Live("ChallengeInitItems");
        dynamic magnifier = Live("HintMagnifier");
        Assert.True(magnifier.transform.parent == items.answer);
        // A later hint in the run is free.
        TapAnswer();
        Run("wait 2", "call ChallengeController.OnHintClick");
        Assert.True(Live("HintMagnifier").transform.parent == Live("ChallengeInitItems").answer);
        Assert.Equal(200, Value("WalletManager.Instance.Coins"));

        // The next run pays again; with 50 coins the get-coins dialog opens and nothing is spent.
        Run("call WalletManager.ConsumeCoins 150", "back", "click btnHome", "wait 2");
        Run("call HomeController.OnPhotoBattleClick2", "click challengeBtn");
        Run("call ChallengeController.OnHintClick", "call UnlockHintDialog.OnUnlockClicked");
        Assert.Contains("GetCoinsDialog", Screen);
        Assert.Equal(50, Value("WalletManager.Instance.Coins"));
        Assert.Null(Live("HintMagnifier"));
    }

    [Fact]
    public void BattleMainLeavesTheChallengeToTheServerByDefault()
    {
        // Unlike types 1 and 2, the empty config leads to the PhotoBattle scene, with the online
        // type read back as ChallengeLevel.
        EnterFromBattleMain("");
        Run("wait 2");
        Assert.StartsWith("scene: PhotoBattle", Screen);
        Assert.Equal("ChallengeLevel", Value("OnlineGameManager.Instance.GetOnlineType()").ToString());
    }
}
