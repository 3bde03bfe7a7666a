/*
 * Controls an online spot-the-difference battle. Start gets the level config from
 * OnlineGameManager and sets up the game area and bottom bar. A win either finishes a normal
 * online level, with a delayed win dialog and a report, or moves a challenge run to its next
 * config. A fail shows the fail dialog and may play a hint ad.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PhotoBattleController : BaseGameController
{
    [SerializeField] private Button backBtn;
    private LevelResConfig levelResConfig;


    protected override void Start()
    {
        levelResConfig = OnlineGameManager.Instance.GetLevelResConfig();
        if (levelResConfig == null)
        {
            // Returning here skips base.Start entirely when there is no config.
            return;
        }
        gameArea.SetBattleMatch(levelResConfig);
        base.Start();
        UserFav.Instance.SavePlayHistoryAndUpload(levelResConfig.LevelId,gameObject);
        PlatformUtils.ReportEvent("online", "play", levelResConfig.LevelId);
    }

    protected override void SetupBottomBar()
    {
        base.SetupBottomBar();
        bottomBar.SetDifferencesCount(levelResConfig.ItemsPos.Count);
        if (levelResConfig.ItemsPos.Count > 0)
        {
            int totalCount = levelResConfig.ItemsPos.Count + OnlineGameManager.Instance.GetConfigPosCount();
            // Allows 30 per difference across the level's items plus the configured count. For
            // example, 5 items plus 3 give 240. The total is set only when the level has at least
            // one item.
            bottomBar.SetTotalTime(totalCount * 30);
        }
    }

    protected override void OnMatchedEvent(int answerOrder)
    {
        base.OnMatchedEvent(answerOrder);
        bottomBar.Bingo();
    }

    protected override void OnWin()
    {
        // Any other online type does nothing on a win.
        switch(OnlineGameManager.Instance.GetOnlineType()) {
            case OnlineType.CommonLevle:
                base.OnWin();
                CommonOnlineLevel();
                break;
            case OnlineType.ChallengeLevel:
                gameArea.HideHint();
                ChallengeLevel();
                break;
        }
    }


    protected override void OnFailLogic() {
        base.OnFail();
        // The fail dialog shows at once, and the hint ad, when enabled, follows 1.5 s later.
        float delay = 1.5f;
        if (shouldPlayHintVideoOnEnd) {
            Timer.Schedule(delay, () =>
            {
                AppRewardAd.OnlineHint.ShowAd();
                FirebaseAnalyticsUtil.recordUserBehavior("Finish_hint_ad_play");
            }, this);
        }
        PhotoBattleFailDialog.ShowDialog();
        // The parameter has the form "wrongCount@0", and the label repeats LevelID twice.
        string param = string.Format("{0}@{1}", wrongCount, 0);
        PlatformUtils.ReportEvent("level_fail", $"P{SceneNavigator.feedModel.LevelID}_{SceneNavigator.feedModel.LevelID}", param);
    }

    public void OnBackClick()
    {
        HandleBackEvent();
    }

    protected override void OnPauseClick() {
        var dialogName = nameof(PauseDialog);
        PauseDialogContext pauseDialogContext = new PauseDialogContext();
        // Quitting from pause does not cost a heart in battle mode.
        pauseDialogContext.ConsumesHeartIfQuit = false;
        pauseDialogContext.GameMode = GameMode.Battle;
        pauseDialogContext.LevelId = levelResConfig.LevelId;
        DialogUtil.ShowDialogWithContext(dialogName, pauseDialogContext);
        OnPause();
    }


    private void CommonOnlineLevel()
    {
        float delay = 1.8f;
        // The hint ad plays at 1.3 s and the win dialog at 1.8 s, so the ad comes 0.5 s earlier.
        float hintDelay = delay - 0.5f;
        if (shouldPlayHintVideoOnEnd) {
            Timer.Schedule(hintDelay, () =>
            {
                AppRewardAd.OnlineHint.ShowAd();
                FirebaseAnalyticsUtil.recordUserBehavior("Finish_hint_ad_play");
            }, this);
        }

        Timer.Schedule(delay, () =>
        {
            PhotoBattleWinDialog.ShowDialog();
        }, this);
        string param = string.Format("{0}@{1}@{2}", wrongCount, 0,bottomBar.GetElapsedTime());
        PlatformUtils.ReportEvent("level_finish", $"P{SceneNavigator.feedModel.LevelID}_{SceneNavigator.feedModel.LevelID}", param);
    }

    private void ChallengeLevel()
    {
        // After 1 s, a null config ends the challenge run: the type switches back to the common
        // level, base.OnWin runs and the challenge-win dialog opens. Otherwise the game area loads
        // the next config and then resets the bottom bar.
        levelResConfig= OnlineGameManager.Instance.GetLevelResConfig();
        
        Timer.Schedule(1f, () =>
        {
            if (levelResConfig == null)
            {
                OnlineGameManager.Instance.SetOnlineType(OnlineType.CommonLevle);
                base.OnWin();
                ChallengeWinDialog.ShowDialog();
            }
            else
            {
                gameArea.NextLevel(levelResConfig,UpdateBottomBar);
            }
        }, this);

    }

    private void UpdateBottomBar()
    {
        // Reads the levelResConfig that ChallengeLevel just replaced.
        bottomBar.Clear();
        bottomBar.SetDifferencesCount(levelResConfig.ItemsPos.Count);
    }
}
