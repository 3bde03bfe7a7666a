/*
 * Runs the screen shown when a level's time runs out. Show consumes one heart, fades in the hearts
 * display and the retry button, and opens EnergyDialog once finite hearts reach zero. The player
 * can leave for the level list, retry, or watch a "more time" rewarded video. The ad events set
 * isRewarded, and the close event reads it: after a rewarded close the dialog shuts, gives back
 * one heart and raises GameAddTimeEvent with 60. Listeners are added in Show and removed in
 * OnDestroy.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FailureDialog : Dialog<FailureDialogContext>
{
    /// <summary>
    /// Starts fully transparent and fades in 0.8 seconds after Show.
    /// </summary>
    public Image btn1;
    public RawImage panelImage;
    public Image energyImg;
    public Text energyCount;
    /// <summary>
    /// Second label that holds the old count during OnEnergyChange, sliding down and fading out
    /// while energyCount fades in with the new value.
    /// </summary>
    public Text energyCountAnim;
    public RectTransform heartGroup;
    public GameObject infiniteImg;
    public Text titleText;
    [Header("Add More Time")]
    public GameObject addTime;

    public Button addTimeButton;
    public Image addTimeVideo;
    public Image addTimeLoading;
    //广告状态
    private bool isRewarded = false;
    private bool isClickVideoBtn = false;

    public Button coinGroupButton;
    public Button energyGroupButton;

    public override void Show()
    {
        base.Show();
        RegEvents();

        // Only an exact 3:4 screen qualifies. For example, 1536x2048 gives 0.75, so the panel
        // moves to y = 195 and is scaled to 0.9.
        if (Screen.width / (float)Screen.height == (3.0f / 4.0f))
        {
            panel.GetComponent <RectTransform>().anchoredPosition = new Vector2(panel.GetComponent<RectTransform>().anchoredPosition.x, 195);
            panel.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }

  
        // The count is shown before ConsumeHeart runs below. Any EnergyChangeEvent after RegEvents
        // animates it to the new value.
        energyCount.text = $"{WalletManager.Instance.Hearts}";
        // With no ad ready, the button is disabled and the loading image shown. OnVideoLoaded can
        // enable the button later.
        bool addtimeVideoLoad = AppRewardAd.MoreTime.IsLoadedWhenShow();
        addTimeButton.interactable =  addtimeVideoLoad;
        addTimeLoading.gameObject.SetActive(!addtimeVideoLoad);
        addTimeVideo.gameObject.SetActive(addtimeVideoLoad);

        infiniteImg.gameObject.SetActive(WalletManager.Instance.IsHeartsInfinite());


        // Hearts fade from 0 to 1 over one second. The button waits 0.8 s and then fades in over
        // 0.3 s.
        CustomUtil.SetGroupAlpha(heartGroup.gameObject, 0.0f);
        CustomUtil.DoGroupFade(heartGroup.gameObject, 1.0f, 1.0f);

        CustomUtil.SetGroupAlpha(btn1.gameObject, 0.0f);
        Timer.Schedule(0.8f, () => {
            CustomUtil.DoGroupFade(btn1.gameObject, 1.0f, 0.3f);
        }, this);

        Animator animator = energyImg.GetComponent<Animator>();
        // The heart animation is stopped while hearts are infinite.
        if (animator && WalletManager.Instance.IsHeartsInfinite())
        {
            animator.enabled = false;
        }

        // Losing costs a heart on arrival. For example, 1 heart leaves 0, and without infinite
        // hearts the energy dialog opens on top of this one.
        int heartsLeft = WalletManager.Instance.ConsumeHeart();
        if (heartsLeft == 0 && !WalletManager.Instance.IsHeartsInfinite())
        {
            //触发弹出energy dialog
            DialogUtil.ShowDialog(nameof(EnergyDialog));
        }
        if (dialogContext.StoryId > 0)
        {
            ShowFailCharacter();
        }
        titleText.text = LevelManager.Instance.GetRandomFailureTitle();
        FirebaseAnalyticsUtil.recordUserBehavior("Timeisup_show");

        EnergyGroup energyGroup = energyGroupButton.GetComponent<EnergyGroup>();
        if (energyGroup != null)
        {
            energyGroup.SetLogTag("Timeisup_head_live");
        }
        CoinGroup coinGroup = coinGroupButton.GetComponent<CoinGroup>();
        if (coinGroup != null)
        {
            coinGroup.SetLogTag("Timeisup_head_coins");
        }
    }

    private void ShowFailCharacter()
    {
        // With no fail character for this story the image is hidden; otherwise it is sized to its
        // texture.
        panelImage.texture = MonoSingleton<StoryAssetsManager>.Instance.GetStoryFailCharacter(dialogContext.StoryId);
        if (panelImage.texture == null)
        {
            panelImage.gameObject.SetActive(false);
        }
        else
        {
            panelImage.SetNativeSize();
        }
    }

    private void OnDestroy()
    {
        UnRegEvents();
    }

    protected override bool HandleBackEvent()
    {
        // Back acts like the level-list button and reports the event as handled.
        OnLevelListClicked();
        return true;
    }

    public void OnLevelListClicked()
    {
        SceneNavigator.GotoLevelList();
        SoundManager.ClickSound();
        FirebaseAnalyticsUtil.recordUserBehavior("Timeisup_head_back");
    }

    public void OnTryAgain()
    {
        SoundManager.ClickSound();
        // A challenge run retries the challenge and skips the heart check.
        if (dialogContext.ChallengeScore != null)
        {
            SceneNavigator.GotoChallenge();
            return;
        }
        // With no hearts left and none infinite, the energy dialog opens and the level is not
        // restarted.
        if (WalletManager.Instance.Hearts <= 0 && !WalletManager.Instance.IsHeartsInfinite())
        {
            DialogUtil.ShowDialog(nameof(EnergyDialog));
        }
        else
        {
            SceneNavigator.GotoLevel(LevelManager.Instance.CurrentChapter, LevelManager.Instance.CurrentLevel);
            FirebaseAnalyticsUtil.recordUserBehavior("Timeisup_retry");
        }
    }

    public void OnEnergyChange(int energy)
    {
        // After 0.6 s, the old text moves to the anim label and the new value is set on the main
        // label at alpha 0. The anim label drops to y -160 and fades over 1 s, while the main
        // label fades in from 0.3 s to 0.9 s. For example, "5" slides away as "4" appears.
        Timer.Schedule(0.6f, () =>
        {
            energyCountAnim.text = energyCount.text;
            energyCountAnim.gameObject.SetActive(true);
            energyCount.text = $"{energy}";
            UnityUtil.SetAlpha(energyCount, 0.0f);

            DOTween.Sequence()
            .Append(energyCountAnim.GetComponent<RectTransform>().DOAnchorPosY(-160, 1f).SetEase(Ease.OutCirc))
            .Join(energyCountAnim.DOFade(0, 1f).SetEase(Ease.OutCirc))
            .Insert(0.3f,energyCount.DOFade(1f, 0.6f));

        }, this);

        if(WalletManager.Instance.IsHeartsInfinite())
        {
            infiniteImg.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The payout does not happen here but comes through the moreTimeVideo events registered in
    /// RegEvents.
    /// </summary>
    public void OnExtraTimeBtnClick()
    {
        VideoController.Instance.TryLookVideo(AppRewardAd.MoreTime);
    }

    private void RegEvents()
    {
        GameEvents.EnergyChangeEvent.AddListener(OnEnergyChange);
        Reg.EventDispatcher.AddEventListener<AppEvent<string>>("moreTimeVideoRewarded", OnVideoReward);
        Reg.EventDispatcher.AddEventListener<AppEvent>("moreTimeVideoLoaded", OnVideoLoaded);
        Reg.EventDispatcher.AddEventListener<AppEvent>("moreTimeVideoClosed", OnVideoClosed);
    }

    /// <summary>
    /// Must remove the same handlers and event names that RegEvents added.
    /// </summary>
    private void UnRegEvents()
    {
        GameEvents.EnergyChangeEvent.RemoveListener(OnEnergyChange);
        Reg.EventDispatcher.RemoveEventListener<AppEvent<string>>("moreTimeVideoRewarded", OnVideoReward);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>("moreTimeVideoLoaded", OnVideoLoaded);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>("moreTimeVideoClosed", OnVideoClosed);
    }

    #region 广告回调
    void OnVideoReward(AppEvent<string> evt)
    {
        isRewarded = true;
    }

    void OnVideoLoaded(AppEvent evt)
    {
        // The button is re-enabled on load only if no reward is pending.
        if (!isClickVideoBtn && !isRewarded)
        {
            addTimeButton.interactable = true;
        }
    }

    void OnVideoClosed(AppEvent evt)
    {

        // Closing without a reward does nothing. After a reward, the heart taken in Show is given
        // back and 60 is passed to GameAddTimeEvent.
        if (isRewarded)
        {
            isRewarded = false;
            Close();
            WalletManager.Instance.AddHearts(1);

            //game addtime 
            GameEvents.GameAddTimeEvent.Invoke(60);
        }

    }
    #endregion


}

/// <summary>
/// StoryId above zero selects a fail character. A non-null ChallengeScore sends retry to the
/// challenge scene.
/// </summary>
public class FailureDialogContext : DialogContext
{

    public int StoryId { get; set; }
    public List<IObject> ChallengeScore { get; set; }
}
