/*
 * Runs the level-complete dialog. Its context carries the chapter, level, pass flags and two
 * optional ads. Show lays out the winning character, the chapter's clue slots, the title and the
 * buttons, then fades them in and subscribes to the "doubleVideo" ad events. Those events move two
 * flags, isClickVideoBtn and isRewarded: a load enables the video button, a reward sets a flag,
 * and a close either grants the gift picked in ShowRewardButton or disables the button. The
 * navigation handlers go to the level list, the next level, the chapter list or a hidden-level
 * prompt, and an in-house ad shown at most once can open after three seconds or on Next.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WinDialogContext : DialogContext
{
    public WinDialogContext(int chapter, int level, FloatVideoAd floatVideoAd, bool isFirstPass, bool isChapterEnd, InHouseAdLargeImg inHouseAdLargeImg) : base(null)
    {
        Chapter = chapter;
        Level = level;
        FloatVideoAd = floatVideoAd;
        IsFirstPass = isFirstPass;
        IsChapterEnd = isChapterEnd;
        InHouseAdLargeImg = inHouseAdLargeImg;
    }

    public int Chapter { get; private set; }
    public int Level { get; private set; }
    /// <summary>
    /// FloatVideoAd and InHouseAdLargeImg may be null; WinDialog checks each one before using it.
    /// </summary>
    public FloatVideoAd FloatVideoAd { get; set; }
    public bool IsFirstPass { get; set; }
    public bool IsChapterEnd { get; set; }
    public InHouseAdLargeImg InHouseAdLargeImg { get; set; }
}

public class WinDialog : Dialog<WinDialogContext>
{
    public CanvasGroup rewardGroup;
    public RewardedAdButton adButton;
    public Image btn1;
    public Image btn2;
    /// <summary>
    /// isRewarded is set by the rewarded event and cleared on close once the gift is granted.
    /// isClickVideoBtn is set when an ad starts and is never reset here, so the video button can be
    /// used once per dialog.
    /// </summary>
    bool isRewarded = false;
    bool isClickVideoBtn = false;
    public RawImage character;
    public Image[] clues;
    public GameObject imagePrefab;
    public GameObject imageCollectedPrefab;
    public GameObject coinContainer;
    public GameObject spinContainer;

    [SerializeField]
    private GameObject flashShadow;
    public Button coinGroupButton;
    public Button energyGroupButton;

    [Header("Float Video ad")]
    [SerializeField]
    public GameObject[] floatVideoAdPositions;

    /// <summary>
    /// Saved in Show. PlayVideoButtonAnim moves the shadow from this x to its negation, e.g. from
    /// -120 to 120.
    /// </summary>
    private float startFlashShadowX;
    private ChapterInfo chapterInfo;
    public Text titleText;
    /// <summary>
    /// Set only in ShowRewardButton. When no reward button is shown it keeps the enum's default
    /// value, and GetLogTag reports "coin" for anything but SpinReward.
    /// </summary>
    private GiftType mGiftType;
    /// <summary>
    /// Limits ShowInHouseAd to one showing. After it is set, Next goes to the level list.
    /// </summary>
    private bool isInHouseAdShown;

    public override void Show()
    {
        base.Show();

        // The buttons start fully transparent so that PlayButtonAnim can fade them in.
        CustomUtil.SetGroupAlpha(btn1.gameObject, 0);
        CustomUtil.SetGroupAlpha(btn2.gameObject, 0);

        // Width/height within 0.1 of 0.75 matches, e.g. 1536x2048 gives 0.75. 1080x1920 gives
        // 0.5625 and does not match, so only the first case moves the panel to y=180 and scales it
        // to 0.9.
        if (Mathf.Abs((float)Screen.width / Screen.height - 0.75f) < 0.1f)
        {
            RectTransform rectTransform = panel.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, 180f);

            panel.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }
        startFlashShadowX = flashShadow.transform.localPosition.x;
        // Must be set before ShowEndingCharacter and ShowClue, since both read chapterInfo.
        chapterInfo = LevelManager.Instance.GetChapter(dialogContext.Chapter);

        ShowEndingCharacter();

        ShowClue();
        // This one decision sets both the Next-button delay and whether the reward group appears.
        bool shouldShowRewardButton = GiftManager.Instance.IsShowRewardButton(LevelManager.Instance.GetDisplayLevel() - 1);

        PlayButtonAnim(shouldShowRewardButton);
        if (shouldShowRewardButton)
        {
            ShowRewardButton();
        }
        else
        {
            adButton.gameObject.SetActive(false);
        }

        // Coins for a first pass animate from the ad button's position, even when that button was
        // just hidden.
        if (dialogContext.IsFirstPass)
        {
            AddCoinsAnimation.AddCoins(ConfigController.CoinsOnPassLevel, adButton.transform.position, true);
        }

        // Registered after the button state is set, so OnVideoLoaded can turn a loading button
        // into an active one. UnRegisterAdCallBack removes these same three listeners.
        Reg.EventDispatcher.AddEventListener<AppEvent<string>>("doubleVideoRewarded", OnVideoReward);
        Reg.EventDispatcher.AddEventListener<AppEvent>("doubleVideoLoaded", OnVideoLoaded);
        Reg.EventDispatcher.AddEventListener<AppEvent>("doubleVideoClosed", OnVideoClosed);

        if (UserStrategy.ShouldShowRateusDialog())
        {
            DialogUtil.ShowDialog("RateUsDialog");
            CPlayerPrefs.SetBool("is_rate_us", true);
        }

        // Level 10 gets a random title from LevelManager; every other level gets the fixed text.
        if (dialogContext.Level == 10)
        {
            titleText.text = LevelManager.Instance.GetRandomWinTitle();
        }
        else
        {
            titleText.text = "GOOD JOB!";
        }

        // click right top energy icon or plus button of energy text
        EnergyGroup energyGroup = energyGroupButton.GetComponent<EnergyGroup>();
        // Tags the header energy and coin groups with this page's log tags. Each is skipped if its
        // component is missing.
        if (energyGroup != null)
        {
            energyGroup.SetLogTag("Finish_head_live");
        }

        // click right top coin icon or plus button of coin text
        CoinGroup coinGroup = coinGroupButton.GetComponent<CoinGroup>();
        if (coinGroup != null)
        {
            coinGroup.SetLogTag("Finish_head_coin");
        }

        FirebaseAnalyticsUtil.recordUserBehavior("Finish_show", LevelManager.Instance.GetDisplayLevel() - 1);

        // The float ad shows now and the in-house ad is tried three seconds later.
        ShowAdsIfNeeded();
    }

    void ShowEndingCharacter()
    {
        // True only when the level number equals the chapter's level count, e.g. level 12 of a
        // 12-level chapter, so Level is treated as 1-based here.
        bool isFinalWin = dialogContext.Level == chapterInfo.LevelList.Length;
        character.texture = StoryAssetsManager.Instance.GetStoryWinCharacter(chapterInfo.StoryId, isFinalWin);

        character.SetNativeSize();
    }

    /// <summary>
    /// The group starts at alpha 0 and PlayButtonAnim fades it in. If the ad is not ready, the
    /// button stays disabled with a spinner until OnVideoLoaded. The gift type chosen here decides
    /// which container shows and what OnReward grants.
    /// </summary>
    void ShowRewardButton()
    {
        rewardGroup.gameObject.SetActive(true);
        rewardGroup.alpha = 0;

        if (AppRewardAd.Double.IsLoadedWhenShow())
        {
            adButton.GetComponent<Button>().interactable = true;
            PlayVideoButtonAnim(adButton.gameObject);
        }
        else
        {
            adButton.GetComponent<Button>().interactable = false;
            adButton.ShowLoading(true);
        }

        mGiftType = GiftManager.Instance.GetWinpageGiftType(LevelManager.Instance.GetDisplayLevel() - 1);
        // Only Coin or SpinReward shows a container; any other type leaves both hidden.
        coinContainer.SetActive(mGiftType == GiftType.Coin);
        spinContainer.SetActive(mGiftType == GiftType.SpinReward);
        PlatformUtils.ReportRealTimeEvent("winpage_reward", "show", GetLogTag());
    }

    void PlayButtonAnim(bool isShowRewardBtn)
    {
        // The reward group appears after 0.6 s. When it is shown, the Next buttons wait 2.2 s
        // unless UserStrategy waives the delay, which gives the reward button a 1.6 s head start.
        float delayAppearRewardBtn = 0.6f;
        float delayAppearNextBtn = 0.6f;

        if (isShowRewardBtn && !UserStrategy.IsDoubleBtnNotDelayShow(LevelManager.Instance.GetDisplayLevel() - 1))
        {
            delayAppearNextBtn = 2.2f;
        }

        PlayFadeAndScaleAnim(btn1.gameObject, delayAppearNextBtn);
        PlayFadeAndScaleAnim(btn2.gameObject, delayAppearNextBtn);

        if (isShowRewardBtn)
        {
            PlayFadeAndScaleAnim(rewardGroup.gameObject, delayAppearRewardBtn);
        }
    }

    /// <summary>
    /// Scales from 0 to 1 and fades to 1 over 0.5 s after the delay. SetUpdate(true) runs on
    /// unscaled time, so it still plays when timeScale is 0.
    /// </summary>
    void PlayFadeAndScaleAnim(GameObject button, float delay)
    {
        button.transform.localScale = Vector3.zero;
        Sequence sequence = DOTween.Sequence();
        sequence.Join(CustomUtil.DoGroupFade(button, 1, 0.5f).SetDelay(delay));
        sequence.Join(button.transform.DOScale(1, 0.5f).SetDelay(delay));
        sequence.SetUpdate(true);
    }

    /// <summary>
    /// Walks every level's clues in chapter order, filling clue slots through a running index. If
    /// the chapter is passed, every clue is shown collected; otherwise only levels with Order &lt;=
    /// PassedLevel count. Example: levels with 2, 3 and 1 clues fill slots 0 to 5, and slots from 6
    /// on are hidden. The clues array needs at least as many slots as the chapter has clues.
    /// </summary>
    void ShowClue()
    {
        int index = 0;
        for (int i = 0; i < chapterInfo.LevelList.Length; i++)
        {
            LevelInfo levelInfo = chapterInfo.LevelList[i];
            // mark clue
            if (dialogContext.Chapter <= LevelManager.Instance.PassedChapter)
            {
                // mark all clued collected
                for (int j = 0; j < levelInfo.Clues.Length; j++)
                {
                    MarkClueCollected(levelInfo.Clues[j], index, true);
                    index++;
                }
            }
            else
            {
                // mark clues of passed levels collected
                for (int j = 0; j < levelInfo.Clues.Length; j++)
                {
                    if (levelInfo.Order <= LevelManager.Instance.PassedLevel)
                    {
                        MarkClueCollected(levelInfo.Clues[j], index, true);
                    }
                    else
                    {
                        MarkClueCollected(levelInfo.Clues[j], index, false);
                    }
                    index++;
                }
            }
        }

        for (int i = index; i < clues.Length; i++)
        {
            clues[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A collected clue sits inside a collected-background prefab. An uncollected one goes straight
    /// into the slot, tinted black at 60% alpha to form a silhouette. Both are sized 80x80.
    /// </summary>
    void MarkClueCollected(Clue clue, int index, bool isCollected)
    {
        if (isCollected)
        {
            GameObject bg = GameObject.Instantiate(imageCollectedPrefab, clues[index].transform);
            GameObject image = GameObject.Instantiate(imagePrefab, bg.transform);
            image.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
            image.GetComponent<Image>().sprite = clue.GetSprite();
        }
        else
        {
            GameObject image = GameObject.Instantiate(imagePrefab, clues[index].transform);
            image.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
            image.GetComponent<Image>().sprite = clue.GetSprite();
            image.GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);
        }
    }

    /// <summary>
    /// Removes the ad listeners so the dispatcher stops calling into a destroyed dialog.
    /// </summary>
    void OnDestroy()
    {
        UnRegisterAdCallBack();
    }

    void UnRegisterAdCallBack()
    {
        Reg.EventDispatcher.RemoveEventListener<AppEvent<string>>("doubleVideoRewarded", OnVideoReward);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>("doubleVideoLoaded", OnVideoLoaded);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>("doubleVideoClosed", OnVideoClosed);
    }

    /// <summary>
    /// The back key acts like the level list button but records no analytics, and returns true.
    /// </summary>
    protected override bool HandleBackEvent()
    {
        OnLevelListClicked();
        return true;
    }

    public void OnBackBtnClicked()
    {
        OnLevelListClicked();
        FirebaseAnalyticsUtil.recordUserBehavior("Finish_head_back", LevelManager.Instance.GetDisplayLevel() - 1);
    }

    public void OnLevelListBtnClicked()
    {
        OnLevelListClicked();
        FirebaseAnalyticsUtil.recordUserBehavior("Finish_list_click", LevelManager.Instance.GetDisplayLevel() - 1);
    }

    public void OnLevelListClicked()
    {
        SceneNavigator.GotoLevelList();
        SoundManager.ClickSound();
    }

    /// <summary>
    /// Tries the in-house ad first; if it opens, no navigation happens here. Otherwise, an ad
    /// already shown by the timer sends the player to the level list. A chapter end in retention
    /// test mode tries the hidden level, then falls back to the chapter list, and all other cases
    /// load LevelManager's current level. The analytics event is recorded in every case.
    /// </summary>
    public void OnNextClick()
    {
        SoundManager.ClickSound();

        if (!ShowInHouseAd())
        {
            if (this.isInHouseAdShown)
            {
                SceneNavigator.GotoLevelList();
            }
            else if (dialogContext.IsChapterEnd && UserStrategy.IsRetentionTestMode())
            {
                if (!this.ShowHiddenLevel())
                {
                    SceneNavigator.GotoChapterList(dialogContext.IsFirstPass);
                }
            }
            else
            {
                SceneNavigator.GotoLevel(LevelManager.Instance.CurrentChapter, LevelManager.Instance.CurrentLevel);
            }
        }
        
        FirebaseAnalyticsUtil.recordUserBehavior("Finish_next_click", LevelManager.Instance.GetDisplayLevel() - 1);
    }

    /// <summary>
    /// Ignores repeat taps and does nothing if the ad is not loaded. The flag is set before ShowAd,
    /// so taps while the ad opens are dropped.
    /// </summary>
    public void OnRewardVideoClicked()
    {
        if (isClickVideoBtn)
        {
            return;
        }

        if (!AppRewardAd.Double.IsLoadedWhenShow())
        {
            return;
        }

        this.isClickVideoBtn = true;
        AppRewardAd.Double.ShowAd();

        // Other gift types still show the ad but log no click event.
        if (mGiftType == GiftType.Coin)
        {
            FirebaseAnalyticsUtil.recordUserBehavior("Finsh_double_click", LevelManager.Instance.GetDisplayLevel() - 1);
        }
        else if (mGiftType == GiftType.SpinReward)
        {
            FirebaseAnalyticsUtil.recordUserBehavior("Finsh_luckyspin_click", LevelManager.Instance.GetDisplayLevel() - 1);
        }
    }

    /// <summary>
    /// Only records the reward; the gift is granted when the video closes.
    /// </summary>
    void OnVideoReward(AppEvent<string> evt)
    {
        this.isRewarded = true;
    }

    void OnVideoLoaded(AppEvent evt)
    {
        // Ignored once the video was clicked or rewarded, so a used button is not turned back on.
        if (!isClickVideoBtn && !isRewarded)
        {
            adButton.GetComponent<Button>().interactable = true;
            adButton.ShowLoading(false);
            PlayVideoButtonAnim(adButton.gameObject);
        }
    }

    void OnVideoClosed(AppEvent evt)
    {
        // With a reward, the flag is cleared, the button is hidden and the gift is granted.
        // Without one, the button is disabled, and since isClickVideoBtn stays true it cannot be
        // retried.
        if (isRewarded)
        {
            isRewarded = false;
            adButton.gameObject.SetActive(false);
            OnReward();
        }
        else
        {
            adButton.GetComponent<Button>().interactable = false;
        }
    }

    void OnReward()
    {
        if (mGiftType == GiftType.SpinReward)
        {
            // Unregisters before opening the spin dialog, so later events with these names no
            // longer reach this dialog.
            UnRegisterAdCallBack();
            SpinRewardDialogContext context = new SpinRewardDialogContext
            {
                IsGuideSpin = false,
                DisableSpinAgain = false
            };
            DialogUtil.ShowDialogWithContext<SpinRewardDialogContext>("SpinRewardDialog", context);
        }
        else if (mGiftType == GiftType.Coin)
        {
            // Ten times the coins given for a first pass.
            AddCoinsAnimation.AddCoins(ConfigController.CoinsOnWinVideoReward, adButton.transform.position, true);
        }

        // Reported for both gift types, using the same tag as the "show" event.
        PlatformUtils.ReportRealTimeEvent("winpage_reward", "click", GetLogTag());
    }

    string GetLogTag()
    {
        if (mGiftType == GiftType.SpinReward)
        {
            return "spin";
        }

        return "coin";
    }

    /// <summary>
    /// Loops forever, and each cycle restarts the tweens. One cycle is a 2 s wait, a 0.6 s shadow
    /// sweep, then two pulses to 1.1 and back (0.4 s each) with 0.1 s pauses: 2 + 0.6 + 0.4 + 0.1 +
    /// 0.4 + 0.1 = 3.6 s.
    /// </summary>
    void PlayVideoButtonAnim(GameObject buttonObject)
    {
        float delay = 2;

        buttonObject.transform.localScale = Vector3.one;
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(delay);
        sequence.Append(flashShadow.transform.DOLocalMoveX(-startFlashShadowX, 0.6f));
        sequence.Append(buttonObject.transform.DOScale(1.1f, 0.2f));
        sequence.Append(buttonObject.transform.DOScale(1.0f, 0.2f));
        sequence.AppendInterval(0.1f);
        sequence.Append(buttonObject.transform.DOScale(1.1f, 0.2f));
        sequence.Append(buttonObject.transform.DOScale(1.0f, 0.2f));
        sequence.AppendInterval(0.1f);
        sequence.SetLoops(-1);
    }

    private void ShowAdsIfNeeded()
    {
        ShowFloatVideoAd();
        // The timed call drops ShowInHouseAd's result. If it opens the ad, a later Next takes the
        // isInHouseAdShown branch.
        Timer.Schedule(3, () => ShowInHouseAd(), this);
    }

    void ShowFloatVideoAd()
    {
        if (dialogContext.FloatVideoAd != null)
        {
            dialogContext.FloatVideoAd.ShowAtRandomPosition(floatVideoAdPositions);
        }
    }

    /// <summary>
    /// Returns true only when it opens the ad on this call. It returns false if the ad was already
    /// shown, is missing or has not loaded.
    /// </summary>
    private bool ShowInHouseAd()
    {
        if (isInHouseAdShown)
        {
            return false;
        }

        if (dialogContext.InHouseAdLargeImg != null && dialogContext.InHouseAdLargeImg.IsLoaded())
        {
            InHouseAdDialog.ShowAd(dialogContext.InHouseAdLargeImg);
            isInHouseAdShown = true;
            return true;
        }

        return false;
    }

    public bool ShowHiddenLevel()
    {
        // With a null context this uses not chapter end, not first pass and chapter 1. When
        // UserStrategy allows, the method opens the reminder for LevelManager's current new-mode
        // level and returns true.
        if (UserStrategy.ShouldShowHiddenLevel(dialogContext != null && dialogContext.IsChapterEnd,
        dialogContext != null && dialogContext.IsFirstPass,
        dialogContext == null ? 1 : dialogContext.Chapter)
        )
        {
            DialogUtil.ShowDialogWithContext<NewModeReminderDialogContext>("NewModeReminderDialog", new NewModeReminderDialogContext(LevelManager.Instance.GetNewModeLevelInfo(LevelManager.Instance.NewModeCurrentLevel)));
            return true;
        }

        return false;
    }
}
