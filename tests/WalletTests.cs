// Coins and hearts, the shop, the daily reward, rate us and feedback, played through the example host.
using System;
using System.IO;
using Xunit;

public class WalletTests : GameTest
{
    int Coins => (int)Value("WalletManager.Instance.Coins");

    /// <summary>Plays a level until its time runs out; back on the time-out offer (shown when coins or a video can buy time) leads to the failure dialog.</summary>
    void LoseALevel(string start)
    {
        Run(start, "wait 2", "wait 121");
        if (Screen.Contains("TimeOutDialog"))
        {
            Run("back", "wait 1");
        }
        Assert.Contains("FailureDialog", Screen);
    }

    /// <summary>From a failure dialog back to Home: level list, chapters, Home.</summary>
    void BackHome()
    {
        Run("back", "wait 2", "back", "wait 2", "back", "wait 3");
        Assert.StartsWith("scene: Home", Screen);
    }

    [Fact]
    public void HomeShowsTheWalletAndALostHeartComesBackAfterTheRefillTime()
    {
        Run("back", "wait 3");
        Assert.Contains("text text: 300", Screen);
        Assert.Contains("text energyCount: 5", Screen);
        Assert.Contains("text energyTime: Full", Screen);

        LoseALevel("call SceneNavigator.GotoLevel 1 2");
        BackHome();
        Assert.Contains("text energyCount: 4", Screen);
        Assert.Matches(@"text energyTime: 19:\d\d", Screen);
        Run("click energyGroupButton");
        Assert.Contains("text heartsText: 4", Screen);
        Assert.Matches(@"text countDown: NEXT IN 19:\d\d", Screen);

        // Twenty minutes after the loss the heart is back and the countdown is gone.
        Run("back", "wait 1200");
        Assert.Contains("text energyCount: 5", Screen);
        Assert.Contains("text energyTime: Full", Screen);
        Assert.Equal(5, Value("WalletManager.Instance.Hearts"));
    }

    /// <summary>Leaves a level from the pause dialog after 30 seconds, which costs a heart, back to Home.</summary>
    void QuitALevel()
    {
        Run("call SceneNavigator.GotoLevel 1 2", "wait 33", "back", "click btnHome", "call QuitGameDialog.OnQuitGameClick", "wait 2");
        Assert.StartsWith("scene: Home", Screen);
    }

    [Fact]
    public void WithNoHeartsALevelDoesNotStartUntilTheEnergyDialogRefillsForCoins()
    {
        Run("back", "wait 3");
        for (int i = 0; i < 5; i++)
        {
            QuitALevel();
        }
        Assert.Contains("text energyCount: 0", Screen);
        Run("click playButton", "wait 2");
        Assert.StartsWith("scene: Home", Screen);
        Assert.Contains("dialogs: EnergyDialog", Screen);
        Assert.Contains("text heartsText: 0", Screen);

        // A refill costs the 300 coins of the daily reward, and the level starts.
        Run("click refillButton");
        Assert.Equal(0, Coins);
        Assert.Contains("text energyCount: 5", Screen);
        Assert.DoesNotContain("EnergyDialog", Screen);
        Run("click playButton", "wait 2");
        Assert.StartsWith("scene: Game", Screen);
    }

    [Fact]
    public void ShopRefusesAnUnpaidPackAndTheFreeVideoAdds200Coins()
    {
        Run("back", "wait 3", "click coinGroupButton");
        Assert.Contains("dialogs: ShopDialog", Screen);

        string output = Output("call ShopDialog.OnShopItemClicked 0");
        // The phone's billing shows the refusal; the game's failure path closes its loading overlay.
        Assert.Contains("[native] billing: coin_1 not paid", output);
        Assert.Contains("[native] log: PaymentFailure msg:purchase of coin_1 not paid", output);
        Assert.Contains("Store_99", output);
        Assert.Equal(300, Coins);
        Assert.Contains("dialogs: ShopDialog", Screen);
        Assert.DoesNotContain("LoadingDialog", Screen);

        output = Output("call ShopDialog.OnVideoAdClicked");
        Assert.Contains("[native] ads: rewarded video freeCoin watched", output);
        Assert.Equal(500, Coins);
        Assert.Contains("text text: 500", Screen);
    }

    [Fact]
    public void PaidPacksAddTheirCoinsAndTheBundleGivesInfiniteHeartsAndTheDaysReward()
    {
        Set("NativeBilling.AnswerPaid", true);
        Run("back", "wait 3", "click coinGroupButton");
        string output = Output("call ShopDialog.OnShopItemClicked 1", "call ShopDialog.OnShopItemClicked 3");
        Assert.Contains("Store_499", output);
        Assert.Contains("Store_1999", output);
        Assert.Equal(300 + 3000 + 16000, Coins);

        Run("call ShopDialog.OnRemoveAdAndUnlimitedClicked no_ads_unlimited_lives");
        Assert.Contains("RewardDialog", Screen);
        Assert.True((bool)Value("WalletManager.Instance.HeartsInfinite"));
        Run("call RewardDialog.Close", "wait 2", "back", "wait 2");
        Assert.Equal(19300 + 300, Coins);

        // Infinite hearts: losing a level spends none.
        LoseALevel("call SceneNavigator.GotoLevel 1 2");
        Assert.Equal(5, Value("WalletManager.Instance.Hearts"));
    }

    [Fact]
    public void DailyRewardShowsOnTheFirstHomeOfADayOnlyAndAddsItsCoins()
    {
        Assert.Contains("dialogs: RewardDialog", Screen);
        Assert.Contains("text coinText: +300", Screen);
        Assert.Equal(0, Coins);
        Run("back", "wait 3");
        Assert.Equal(300, Coins);
        Assert.Contains("text text: 300", Screen);

        Restart();
        Assert.DoesNotContain("RewardDialog", Screen);
        Assert.Equal(300, Coins);

        // Got yesterday: today's first Home gives it again.
        int yesterday = (int)DateTimeOffset.UtcNow.AddDays(-1).ToUnixTimeSeconds();
        Run("call CPlayerPrefs.SetInt strategy_vip_reward_coins_got_time " + yesterday, "call CPlayerPrefs.Save");
        Restart();
        Assert.Contains("dialogs: RewardDialog", Screen);
        Run("back", "wait 3");
        Assert.Equal(600, Coins);
    }

    [Fact]
    public void RateUsStarsAndSubmitGoToThePlatformAndTheSettingsButtonOpensTheStorePage()
    {
        Run("back", "wait 3", "click settingsButton");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Output("click btnRateUs"));
        Run("back", "wait 1");

        // Rate us comes once, on the win after the fifth level (the notification guide comes first).
        Run("call SceneNavigator.GotoLevel 2 2", "wait 2", "back",
            "tap PictureArea -300 200", "tap PictureArea 250 150", "tap PictureArea 0 -50",
            "tap PictureArea -200 -250", "tap PictureArea 350 -200", "wait 6");
        Assert.Contains("RateUsDialog", Screen);
        Run("click Star3");
        Assert.Contains("[native] contact: mail to support", Output("click submit"));
        Assert.DoesNotContain("RateUsDialog", Screen);

        Restart();
        Run("call SceneNavigator.GotoLevel 2 2", "wait 2",
            "tap PictureArea -300 200", "tap PictureArea 250 150", "tap PictureArea 0 -50",
            "tap PictureArea -200 -250", "tap PictureArea 350 -200", "wait 6");
        Assert.Contains("WinDialog", Screen);
        Assert.DoesNotContain("RateUsDialog", Screen);
    }

    [Fact]
    public void FiveStarsLeadToTheStoreRating()
    {
        Run("back", "wait 1", "call SceneNavigator.GotoLevel 2 2", "wait 2", "back",
            "tap PictureArea -300 200", "tap PictureArea 250 150", "tap PictureArea 0 -50",
            "tap PictureArea -200 -250", "tap PictureArea 350 -200", "wait 6", "click Star5");
        Assert.Contains("[native] rate: store page of ", Output("click rate"));
        Assert.DoesNotContain("RateUsDialog", Screen);
    }

    [Fact]
    public void FeedbackTextIsSentThroughFeedbackUtilsAndEmptyFeedbackIsNot()
    {
        Run("back", "wait 1", "call SceneNavigator.GotoLevel 1 2", "wait 2", "back", "click btnFeedback");
        Assert.Contains("dialogs: PreferDialog", Screen);
        Assert.Contains("[native] analytics: feedback dislike 2", Output("call PreferDialog.OnDislikeClick"));
        Assert.Contains("dialogs: FeedbackDialog", Screen);
        // An empty text is not sent, though the thanks still shows; the name is kept for next time.
        Run("type nameInputField Ann");
        Assert.DoesNotContain("feedback text", Output("call FeedbackDialog.OnSubmitClicked"));
        Assert.Contains("text tipText: Thank you for your feedback!", Screen);
        Assert.DoesNotContain("FeedbackDialog", Screen);

        Run("wait 3", "back", "click btnFeedback", "call PreferDialog.OnDislikeClick", "type wordInputField too hard");
        Assert.Contains("[native] analytics: feedback text 2 [Ann] too hard", Output("call FeedbackDialog.OnSubmitClicked"));
    }
}
