/*
 * Runs the home screen. Start settles whether the challenge button is shown, then checks whether
 * the app was opened from a notification. Some notifications send the player straight into the
 * current level, refilling hearts if they are empty. Otherwise Start plays music, tags the coin
 * and energy widgets for logging, may grant the daily reward and hides the animated buttons. Those
 * buttons come back and fade in on HomeAnimEndEvent. Button handlers move to other screens or open
 * dialogs.
 */
using Common;
using DG.Tweening;
using VELDAVEL.PhotoEditor;
using UnityEngine;
using UnityEngine.UI;

public class HomeController : BaseController
{
    public Image logo;
    public Button coinGroupButton;
    public Button energyGroupButton;
    public Button settingsButton;
    public Button playButton;
    public Button onlineButton;
    public Button challengeButton;
    /// <summary>
    /// ChallengeLogic clears this flag, and AnimObjsVisible and OnAnimEnd read it, so the challenge
    /// button stays hidden through the intro animation.
    /// </summary>
    private bool isChallengeBtnVisible = true;

    private void Start()
    {
        // Runs before the notification check, so the challenge type is stored even when Start
        // leaves early for a level.
        ChallengeLogic();
        if (OnHandleNotification())
        {
            // Hearts are refilled only at zero or below, so the player can enter the level.
            if(WalletManager.Instance.Hearts <=0 )
                WalletManager.Instance.RefillHearts();
            SceneNavigator.GotoLevel(LevelManager.Instance.CurrentChapter, LevelManager.Instance.CurrentLevel);
            AppRewardAd.Relive.LoadAd();
            return;
        }
        if (!CPlayerPrefs.GetBool("is_quiet_music", false)) {
            SoundManager.PlayHomeMusic();
        }
        EnergyGroup energyGroup = energyGroupButton.GetComponent<EnergyGroup>();
        if (energyGroup != null) {
            energyGroup.SetLogTag("Home_head_live");
        }
        CoinGroup coinGroup = coinGroupButton.GetComponent<CoinGroup>();
        if (coinGroup != null) {
            coinGroup.SetLogTag("Home_head_coins");
        }
        if (UserStrategy.ShouldGiveDailyReward()) {
            RewardDialog.ShowReward(ConfigController.AdFreeUserRewardEveryDay);
            UserStrategy.RecordVIPRewardCoinsGotTime();
        }
        PlatformUtils.RequestNotificationOnLevelStart(LevelManager.Instance.GetDisplayLevel());
        AnimInit();
        RegisterEvents();
        // The online button is kept inactive here and in every animation step.
        onlineButton.gameObject.SetActive(false);
    }

    private void ChallengeLogic()
    {
        var challengeType = (ChallengeType)ConfigController.GetChallengeTypeConfig();
        // The button is hidden when the type is FromServer or fewer than two chapters are passed.
        // Otherwise the type goes into ChallengeController.challengeType, which OnChallengeClick
        // later reads.
        if (challengeType == ChallengeType.FromServer||LevelManager.Instance.PassedChapter<2)
        {
            isChallengeBtnVisible = false;
            challengeButton.gameObject.SetActive(false);
        }
        else
        {
            ChallengeController.challengeType = challengeType;
        }
    }

    private void OnDestroy()
    {
        UnregisterEvents();
    }

    public void RegisterEvents()
    {
        GameEvents.HomeAnimEndEvent.AddListener(OnAnimEnd);
    }

    public void UnregisterEvents()
    {
        GameEvents.HomeAnimEndEvent.RemoveListener(OnAnimEnd);
    }

    /// <summary>
    /// 处理推送消息
    /// </summary>
    private bool OnHandleNotification() {
        
        // Checks hint, new chapter, unlimited energy and clue notifications in that order, and the
        // first unhandled match wins. Each Reg flag makes its notification count only once. A true
        // result sends Start straight into the level.
        if (!Reg.isHintNotifyHandled && PlatformUtils.IsFromHintNotify())
        {
            // Opening from a hint notification grants one free hint.
            UserStrategy.AddFreeHint(1);
            Reg.isHintNotifyHandled = true;
            return true;
        }

        if (!Reg.isNewChapterNotifyHandled && PlatformUtils.IsFromNewChapterNotify())
        {
            Reg.isNewChapterNotifyHandled = true;
            return true;
        }
        // Applies only when hearts are not already infinite. It returns false so the home screen
        // stays, and after 1.2 s it shows the gift dialog and extends the infinite-life time.
        if (!Reg.isUnlimitedEnergyNotifyHandled && PlatformUtils.IsFromUnlimitedEnergyNotify() && !WalletManager.Instance.IsHeartsInfinite())
        {
            Timer.Schedule(1.2f, () => {
                DialogUtil.ShowDialogWithContext(nameof(GiftRemindDialog), new GiftRemindDialogContext(true, 10));
                UserStrategy.AddInfiniteLifeEndTime();
            }, this);
            Reg.isUnlimitedEnergyNotifyHandled = true;
            return false;
        }
        if (!Reg.isClueNotifyHandled && PlatformUtils.IsFromClueNotify())
        {
            Reg.isClueNotifyHandled = true;
            return true;
        }
        return false;
    }

    protected override bool HandleBackEvent()
    {
        // The back key on home opens the quit dialog and reports the event as handled.
        DialogUtil.ShowDialog(nameof(QuitDialog));
        return true;
    }

    public void OnSettingsClicked()
    {
        SoundManager.ClickSound();

        DialogUtil.ShowDialog(nameof(SettingDialog));

        FirebaseAnalyticsUtil.recordUserBehavior("Home_head_setting");
    }

    public void OnPlayButtonClicked()
    {
        Debug.LogError("OnPlayButtonClicked");
        SoundManager.ClickSound();
        SceneNavigator.GotoLevel(LevelManager.Instance.CurrentChapter, LevelManager.Instance.CurrentLevel);
        PlatformUtils.ReportEvent("home", "btn", "play");
        FirebaseAnalyticsUtil.recordUserBehavior("Home_start");
    }




    private void OnCoinClicked()
    {
        DialogUtil.ShowDialog(nameof(ShopDialog));
    }

    public void OnChallengeClick()
    {
        SoundManager.ClickSound();
        SceneNavigator.GotoChallenge();
        // The label carries the numeric challenge type, such as challenge_2 for a value of 2.
        PlatformUtils.ReportEvent("home", "btn", $"challenge_{(int)ChallengeController.challengeType}");
    }

    public void OnPhotoBattleClick()
    {
    }

    public void OnEditorClick()
    {
        SceneNavigator.GotoPhotoEditor();
    }

    public void OnSeekClick()
    {
        SeekLevelDialog.ShowDialog();
    }

    #region Animation

    private void AnimInit()
    {
        // While the intro animation has not been shown, the buttons are deactivated and set to
        // zero alpha, and OnAnimEnd later brings them back.
        if (!HomeAnim.isDisplayed)
        {
            AnimObjsVisible(false);

            CustomUtil.SetGroupAlpha(playButton.gameObject, 0);
            CustomUtil.SetGroupAlpha(challengeButton.gameObject, 0);
            CustomUtil.SetGroupAlpha(settingsButton.gameObject, 0);
            CustomUtil.SetGroupAlpha(coinGroupButton.gameObject, 0);
            CustomUtil.SetGroupAlpha(energyGroupButton.gameObject, 0);
            onlineButton.gameObject.SetActive(false);
        }
    }

    private void AnimObjsVisible(bool visible)
    {
        playButton.gameObject.SetActive(visible  );
        onlineButton.gameObject.SetActive(false);
        // The challenge button appears only when it is requested and also allowed.
        challengeButton.gameObject.SetActive(visible && isChallengeBtnVisible);
        settingsButton.gameObject.SetActive(visible );
        coinGroupButton.gameObject.SetActive(visible );
        energyGroupButton.gameObject.SetActive(visible );
    }

    public void OnAnimEnd()
    {
        AnimObjsVisible(true);
        Sequence sequence = DOTween.Sequence();
        // All the buttons fade to full alpha over 0.5 s in parallel, with the challenge button
        // joining only when it is allowed.
        sequence.Append(CustomUtil.DoGroupFade(playButton.gameObject, 1.0f, 0.5f)).
            Join(CustomUtil.DoGroupFade(settingsButton.gameObject, 1.0f, 0.5f)).
            Join(CustomUtil.DoGroupFade(coinGroupButton.gameObject, 1.0f, 0.5f)).
            Join(CustomUtil.DoGroupFade(energyGroupButton.gameObject, 1.0f, 0.5f));
        onlineButton.gameObject.SetActive(false);
        if(isChallengeBtnVisible)
            sequence.Join(CustomUtil.DoGroupFade(challengeButton.gameObject, 1.0f, 0.5f));
    }

    #endregion

    public void OnPhotoBattleClick2()
    {
        // Goes to battle main and reports the event with the label "online".
        SceneNavigator.GotoBattleMain();
        PlatformUtils.ReportEvent("home", "btn", "online");
    }
}
