using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A lucky wheel of coin rewards: one spin, then, unless the context disables it, one more spin
/// for each rewarded video watched. Each spin's coins go to the wallet when the wheel stops.
/// </summary>
public class SpinRewardDialog : Dialog<SpinRewardDialogContext>
{
    private static readonly int[] Rewards = { 50, 100, 150, 200, 300, 500 };
    private const float SpinDuration = 3f;

    public Transform wheel;
    public Text rewardText;
    public Button spinButton;
    public RewardedAdButton spinAgainButton;
    public Button closeButton;

    private bool isSpinning;
    private bool isRewarded;

    public override void Show()
    {
        base.Show();
        rewardText.text = string.Empty;
        spinButton.gameObject.SetActive(true);
        spinAgainButton.gameObject.SetActive(false);

        Reg.EventDispatcher.AddEventListener<AppEvent<string>>(AppRewardAd.ScratchCard.EventRewarded, OnVideoRewarded);
        Reg.EventDispatcher.AddEventListener<AppEvent>(AppRewardAd.ScratchCard.EventLoaded, OnVideoLoaded);
        Reg.EventDispatcher.AddEventListener<AppEvent>(AppRewardAd.ScratchCard.EventClosed, OnVideoClosed);
    }

    private void OnDestroy()
    {
        Reg.EventDispatcher.RemoveEventListener<AppEvent<string>>(AppRewardAd.ScratchCard.EventRewarded, OnVideoRewarded);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>(AppRewardAd.ScratchCard.EventLoaded, OnVideoLoaded);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>(AppRewardAd.ScratchCard.EventClosed, OnVideoClosed);
    }

    public void OnSpinClicked()
    {
        if (isSpinning)
        {
            return;
        }
        spinButton.gameObject.SetActive(false);
        Spin();
    }

    /// <summary>
    /// Turns the wheel five whole turns plus the picked slot, then pays the slot's coins.
    /// </summary>
    private void Spin()
    {
        isSpinning = true;
        spinAgainButton.gameObject.SetActive(false);
        rewardText.text = string.Empty;

        int index = Random.Range(0, Rewards.Length);
        int coins = Rewards[index];
        float angle = 360f * 5 + index * (360f / Rewards.Length);
        wheel.eulerAngles = Vector3.zero;
        wheel.DORotate(new Vector3(0, 0, -angle), SpinDuration, RotateMode.LocalAxisAdd)
            .SetEase(Ease.OutCubic)
            .SetUpdate(true)
            .OnComplete(() =>
            {
                isSpinning = false;
                rewardText.text = string.Format("+{0}", coins);
                AddCoinsAnimation.AddCoins(coins, wheel.position);
                PlatformUtils.ReportRealTimeEvent("spin_reward", "coins", coins.ToString());
                ShowSpinAgain();
            });
    }

    private void ShowSpinAgain()
    {
        if (dialogContext.DisableSpinAgain)
        {
            return;
        }
        spinAgainButton.gameObject.SetActive(true);
        bool loaded = AppRewardAd.ScratchCard.IsLoadedWhenShow();
        spinAgainButton.ShowLoading(!loaded);
        if (!loaded)
        {
            AppRewardAd.ScratchCard.LoadAd();
        }
    }

    public void OnSpinAgainClicked()
    {
        if (isSpinning || !AppRewardAd.ScratchCard.IsLoadedWhenShow())
        {
            return;
        }
        AppRewardAd.ScratchCard.ShowAd();
    }

    private void OnVideoLoaded(AppEvent evt)
    {
        spinAgainButton.ShowLoading(false);
    }

    private void OnVideoRewarded(AppEvent<string> evt)
    {
        isRewarded = true;
    }

    /// <summary>
    /// The new spin starts when the video is gone, and only if it was watched to the reward.
    /// </summary>
    private void OnVideoClosed(AppEvent evt)
    {
        if (isRewarded)
        {
            isRewarded = false;
            Spin();
        }
    }

    public void OnCloseClicked()
    {
        if (isSpinning)
        {
            return;
        }
        Close();
    }
}
