/*
 * Offers a revive during a countdown of TIME_OUT seconds. The player can watch the relive rewarded
 * video or spend 200 coins; if neither happens before the progress fill empties, the dialog closes
 * on its own. Update drains the fill, and dispatcher events drive the video button state. The
 * isRewarded and isConsume flags set along the way decide the value passed to
 * GameEvents.ReliveTimerDialogResume when any close path reaches OnClose. Start registers the
 * listeners and OnDestroy removes them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ReliveTimerDialogContext : DialogContext
{

}

public class ReliveTimerDialog : Dialog<ReliveTimerDialogContext>
{
    /// <summary>
    /// Countdown length in seconds; Update compares the elapsed time against it.
    /// </summary>
    public const float TIME_OUT = 10f;

    [SerializeField] public Image progress;

    [SerializeField] public RewardedVideoButton continueButton;

    [SerializeField] public Button consumeButton;

    [SerializeField] public Text energyCostText;
    [SerializeField] public Text timerText;
    /// <summary>
    /// Seconds elapsed, accumulated from scaled Time.deltaTime.
    /// </summary>
    private float time;

    /// <summary>
    /// Latched when the countdown ends so that Update calls OnTimerEnd only once.
    /// </summary>
    private bool isOver;


    private bool isClickVideoBtn;
    private bool isRewarded;
    private bool isConsume;

    private void Start()
    {
        RegEvents();

        // Disables the coin button when the wallet holds under 200, the price OnConsumeClick
        // charges.
        if (WalletManager.Instance.Coins < 200)
        {
            consumeButton.interactable = false;
        }

        energyCostText.text = 200.ToString();

        int timeInSeconds = ConfigController.GetLevelTime();
        // Whole minutes show as minutes, e.g. 120 gives +2MIN; any other value shows as seconds,
        // e.g. 90 gives +90s.
        if (timeInSeconds % 60 == 0)
        {
            timerText.text = string.Format("+{0}MIN", timeInSeconds / 60);
        }
        else
        {
            timerText.text = string.Format("+{0}s", timeInSeconds);
        }
    }

    private void Update()
    {
        if (isOver)
            return;

        time += Time.deltaTime;
        if (time < TIME_OUT)
        {
            // The fill falls linearly from 1 to 0; at 4 seconds of 10 it is 1 - 0.4 = 0.6.
            progress.fillAmount = 1f - time / TIME_OUT;
        }
        else
        {
            progress.fillAmount = 0f;
            isOver = true;
            OnTimerEnd();
        }
    }

    private void OnDestroy()
    {
        UnregEvents();
    }

    protected override bool HandleBackEvent()
    {
        // Returns true and takes no other action, so a back press does not close this dialog from
        // here.
        return true;
    }

    public override void Show()
    {
        base.Show();
        OnSetContent();
    }

    private void OnSetContent()
    {
        // Shows the spinner and starts a load when the relive ad is not ready; OnVideoLoaded later
        // clears the spinner.
        bool isLoaded = VideoController.Instance.IsLoaded(AppRewardAd.Relive);
        continueButton.ShowLoading(!isLoaded);
        if(!isLoaded)
            VideoController.Instance.LoadAd(AppRewardAd.Relive);
    }

    private void RegEvents()
    {
        Reg.EventDispatcher.AddEventListener<AppEvent<string>>("reliveVideoRewarded", OnVideoReward);
        Reg.EventDispatcher.AddEventListener<AppEvent>("reliveVideoLoaded", OnVideoLoaded);
        Reg.EventDispatcher.AddEventListener<AppEvent>("reliveVideoClosed", OnVideoClosed);
    }

    private void UnregEvents()
    {
        Reg.EventDispatcher.RemoveEventListener<AppEvent<string>>("reliveVideoRewarded", OnVideoReward);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>("reliveVideoLoaded", OnVideoLoaded);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>("reliveVideoClosed", OnVideoClosed);
    }

    public void OnContinueClick()
    {
        // Once set, a later load event no longer re-enables the button.
        isClickVideoBtn = true;
        VideoController.Instance.TryLookVideo(AppRewardAd.Relive);
    }

    public void OnConsumeClick()
    {
        if(WalletManager.Instance.Coins >= 200)
        {
            isConsume = true;
            WalletManager.Instance.ConsumeCoins(200);
            PlatformUtils.ReportEvent("spent_coin", "relive_timeout", 200.ToString());
            // isConsume is set before this close, so OnClose reports false.
            Close(Relive);
        }
        else
        {
            PlatformUtils.ShowToast("Not enough money!");
        }
    }

    private void Relive()
    {
        OnClose();
    }

    public void OnTimerEnd()
    {
        Close(() =>
        {
            OnClose();
        });    }

    public void OnCloseClick()
    {
        Close(()=>
        {
            OnClose();
        });
    }

    private void OnVideoReward(AppEvent<string> evt)
    {
        isRewarded = true;
    }

    private void OnVideoLoaded(AppEvent evt)
    {
        // Re-enables only if the player has not yet tried the video and no reward has arrived.
        if (!isClickVideoBtn && !isRewarded)
        {
            continueButton.Button.interactable = true;
            continueButton.ShowLoading(false);
        }
    }

    private void OnVideoClosed(AppEvent evt)
    {
        // A reward closes the dialog through Relive; a video closed without a reward leaves the
        // button disabled.
        if (isRewarded)
        {
            continueButton.gameObject.SetActive(false);
            Close(Relive);
        }
        else
        {
            continueButton.Button.interactable = false;
        }
    }

    protected void OnClose()
    {
        // Passes true only when neither coins were spent nor a video reward received, which is the
        // timeout and close-button case; after a rewarded video it passes false.
        GameEvents.ReliveTimerDialogResume.Invoke(!isConsume && !isRewarded);
    }
}
