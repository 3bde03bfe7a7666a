using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end of a challenge run: shows the score and the best score, offers one revive for a share,
/// and otherwise hands out the reward and leaves.
/// </summary>
public class ChallengeTimeOutDialog : Dialog<ChallengeTimeOutDialogContext>
{
    public Text scoreText;
    public Text bestScoreText;
    public GameObject reviveButton;
    public Transform rewardIcon;

    public override void Show()
    {
        base.Show();
        scoreText.text = dialogContext.ChallengeScore.Score.ToString();
        bestScoreText.text = "BEST: " + dialogContext.ChallengeScore.BestScore;
        reviveButton.SetActive(dialogContext.CanRevive);
    }

    protected override float GetBackgroundAlpha()
    {
        return 0.6f;
    }

    public void OnReviveClicked()
    {
        PlatformUtils.ShareApp();
        Close(() => GameEvents.ChallengeReviveEvent.Invoke());
    }

    public void OnCloseClicked()
    {
        // Reaching the reward score pays out as the run ends.
        if (dialogContext.ChallengeScore.IsAchievedReward())
        {
            dialogContext.RewardCallBack(rewardIcon.position);
        }
        if (dialogContext.PlayHintOnFail && AppRewardAd.Hint.IsLoadedWhenShow())
        {
            AppRewardAd.Hint.ShowAd();
        }
        Close(() => SceneNavigator.GoHome());
    }

    protected override bool HandleBackEvent()
    {
        OnCloseClicked();
        return true;
    }
}
