/*
 * Shown when level time runs out. The context carries the chapter, a start flag, a delay, and
 * whether a hint ad plays on failure. Show offers the coin button when the wallet holds at least
 * 200 and the more-time video button otherwise, then subscribes to the video events. Paying 200
 * coins or finishing a rewarded video closes the dialog and raises GameAddTimeEvent with 60; the
 * close button and back press lead to the failure dialog instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeOutDialogContext : DialogContext
{
    /// <summary>
    /// Only PlayHintOnFail can be set after construction; the constructors fix the rest.
    /// </summary>
    public int Chapter { get; private set; }
    public bool IsStart { get; private set; }
    public float PlayDelay { get; private set; }
    public bool PlayHintOnFail { get; set; }

    /// <summary>
    /// PlayDelay stays 0 with this constructor.
    /// </summary>
    public TimeOutDialogContext(int chapter, bool isStart)
    {
        Chapter = chapter;
        IsStart = isStart;
    }

    public TimeOutDialogContext(int chapter, bool isStart, float playDelay)
    {
        Chapter = chapter;
        IsStart = isStart;
        PlayDelay = playDelay;
    }
}

public class TimeOutDialog : Dialog<TimeOutDialogContext>
{
    public GameObject consumeCoinButton;
    public RewardedVideoButton videoButton;
    private ChapterInfo chapterInfo;

    private bool isRewarded;
    private bool isClickVideoBtn;

    public override void Show()
    {
        base.Show();
        chapterInfo = LevelManager.Instance.GetChapter(dialogContext.Chapter);
        // Exactly one of the coin and video buttons shows, and the ad is loaded only when the
        // video button is the one shown.
        bool hasEnoughCoins = WalletManager.Instance.Coins >= 200;
        consumeCoinButton.SetActive(hasEnoughCoins);
        videoButton.gameObject.SetActive(!hasEnoughCoins);
        if (!hasEnoughCoins)
        {
            if (AppRewardAd.MoreTime.IsLoadedWhenShow())
            {
                videoButton.ShowLoading(false);
            }
            else
            {
                videoButton.ShowLoading(true);
                AppRewardAd.MoreTime.LoadAd();
            }
        }

        Reg.EventDispatcher.AddEventListener<AppEvent<string>>("moreTimeVideoRewarded", OnVideoRewarded);
        Reg.EventDispatcher.AddEventListener<AppEvent>("moreTimeVideoLoaded", OnVideoLoaded);
        Reg.EventDispatcher.AddEventListener<AppEvent>("moreTimeVideoClosed", OnVideoClosed);

         FirebaseAnalyticsUtil.recordUserBehavior("Timeout_show");
    }

    private void OnDestroy()
    {
        Reg.EventDispatcher.RemoveEventListener<AppEvent<string>>("moreTimeVideoRewarded", OnVideoRewarded);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>("moreTimeVideoLoaded", OnVideoLoaded);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>("moreTimeVideoClosed", OnVideoClosed);
    }

    protected override float GetBackgroundAlpha()
    {
        return 0.6f;
    }

    public void OnCloseClick()
    {
        FirebaseAnalyticsUtil.recordUserBehavior("Timeout_close");

        Close(() =>
        {
            GoToFailDialog();
        });
    }

    public void OnAddTime()
    {
        FirebaseAnalyticsUtil.recordUserBehavior("Timeout_coins");

        if (WalletManager.Instance.Coins >= 200)
        {
            WalletManager.Instance.ConsumeCoins(200);
            PlatformUtils.ReportEvent("spent_coin", "timeout_add_time", 200.ToString());
            // GameAddTimeEvent fires in the close callback, after the coins are taken.
            Close(() => GameEvents.GameAddTimeEvent.Invoke(60));
        }
        else
        {
            // When short of coins, opens the shop and leaves this dialog open.
            DialogUtil.ShowDialog("ShopDialog");
        }
    }

    public void OnWatchAdClicked()
    {
        if (isClickVideoBtn)
            return;

        // Nothing happens when no ad is ready. The flag is set only after ShowAd, so a later click
        // can retry.
        if (AppRewardAd.MoreTime.IsLoadedWhenShow())
        {
            AppRewardAd.MoreTime.ShowAd();
            isClickVideoBtn = true;
        }
    }

    protected override bool HandleBackEvent()
    {
        // Back closes this dialog, then opens the failure dialog, as the close button does.
        Close(GoToFailDialog);
        return true;
    }

    public void GoToFailDialog()
    {
        SoundManager.ClickSound();

        // The hint ad plays only when the context asks for it and one is ready; the failure dialog
        // opens either way.
        if (dialogContext.PlayHintOnFail && AppRewardAd.Hint.IsLoadedWhenShow())
        {
            AppRewardAd.Hint.ShowAd();
        }

        // chapterInfo is filled in Show, so Show must run before this.
        DialogUtil.ShowDialogWithContext("FailureDialog", new FailureDialogContext { StoryId = chapterInfo.StoryId });
    }

    private void OnVideoLoaded(AppEvent evt)
    {
        videoButton.ShowLoading(false);
    }

    private void OnVideoRewarded(AppEvent<string> evt)
    {
        isRewarded = true;
    }

    private void OnVideoClosed(AppEvent evt)
    {
        isClickVideoBtn = false;
        // Resetting isClickVideoBtn lets the player watch again after an unrewarded close;
        // isRewarded is cleared below so the reward is used once.
        if (isRewarded)
        {
            Close(() => GameEvents.GameAddTimeEvent.Invoke(60));
        }

        isRewarded = false;
        videoButton.ShowLoading(!AppRewardAd.MoreTime.IsLoadedWhenShow());
    }
}
