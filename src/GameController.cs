/*
 * Runs one level of a find-the-differences game. Start loads the current chapter and level into a
 * game session, hooks up the bottom bar timer and subscribes to the game and ad events. The level
 * only becomes playable after the page transition delay, and clicks are gated by gameState: Ready
 * allows play, Pause blocks the game area, and GameOver ends the level. Matches and wrong taps
 * come in as events and drive the bottom bar, the clue collection and the hint-button animation.
 * OnWin and OnFail end the level, schedule sounds, ads and dialogs, and send analytics. OnDestroy
 * removes every listener that Start added.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using EventSystem;

public class GameController : BaseController {

    /// <summary>
    /// Seconds the clue collection animation is given before the win sound; OnWin pads its sound
    /// delay so the two do not overlap.
    /// </summary>
    private const float TIME_DELAY_AFTER_COLLECT_CLUE = 2.8f;

    private const float TIME_WAIT_SHOW_HINT_BTN_ANIM = 10.0f;
    /// <summary>
    /// Countdown in seconds, lowered each frame by TimingForHintButtonAnim; a match or a hint click
    /// sets it back to the full wait.
    /// </summary>
    private float waitToShowHintBtnAnim=TIME_WAIT_SHOW_HINT_BTN_ANIM;

    /// <summary>
    /// Read from config in Start; together with TIME_DECREASE_ON_WRONG it caps how many wrong taps
    /// show the reduce-timer effect.
    /// </summary>
    private float TIME_TOTAL;
    private float TIME_DECREASE_ON_WRONG;

    public Canvas canvas;
    public GameArea gameArea;
    public BottomBar bottomBar;

    public HintButton hintButton;

    public Text hintCoinText;

    public GameObject hintTipPrefab;

    public GameObject reduceTimerPrefab;

    public GameObject[] synopses;

    /// <summary>
    /// Static, so the set of chapters whose synopsis was shown lasts beyond this controller and is
    /// shared by later levels in the same run.
    /// </summary>
    private static HashSet<int> synopsisPlayedChapter;

    public StoryEnding[] endings;

    private GameSession gameSession;

    private GameplayMode gameplayMode;
    private GameState gameState;

    private int wrongCount = 0;
    /// <summary>
    /// Set when the hint video reports a reward and cleared when that video closes, so one viewing
    /// pays out once.
    /// </summary>
    private bool isRewarded = false;
    /// <summary>
    /// Once true, every later hint in this level is shown without asking for a free hint or an ad.
    /// </summary>
    private bool immediateHint = false;
    private int watchHintAdCount = 0;

    /// <summary>
    /// True from ShowHint until the floating hint animation calls back; further hint clicks are
    /// ignored meanwhile.
    /// </summary>
    private bool isHintOnGoing = false;

    ChapterInfo chapterInfo;
    LevelInfo levelInfo;
    int chapter;
    int level;

    int matchCount;
    /// <summary>
    /// Real time of the last clue collection, read by OnWin to delay the win sound.
    /// </summary>
    float collectClueTime;

    bool isHintCoinConsumed;

    /// <summary>
    /// Set when the player took a hint on an ad, so the ad plays after the level ends instead of at
    /// once.
    /// </summary>
    bool shouldPlayHintVideoOnEnd;
    /// <summary>
    /// Limits the time-out dialog to one showing per level; later failures go straight to the
    /// failure dialog.
    /// </summary>
    bool timeOutHasShown = false;

    private bool zoomOutOnCorrect = false;
    private Coroutine autoHintCoroutine;

    FloatVideoAd floatVideoAd;
    InHouseAdLargeImg inHouseAdLargeImg;

    void Start () {
        TIME_TOTAL = ConfigController.GetLevelTime();
        TIME_DECREASE_ON_WRONG = UserStrategy.GetPunishTime();

        if (!CPlayerPrefs.GetBool("is_quiet_music", false))
        {
            SoundManager.PlayLevelMusic();
        }

        // Until this timer fires, gameState keeps its default, so hint and get-coins clicks return
        // early during the page transition.
        Timer.Schedule(TransitionHelper.PageTransitionDuration, ()=>{
            gameState = GameState.Ready;
        },this);

        chapter = LevelManager.Instance.CurrentChapter;
        chapterInfo = LevelManager.Instance.GetCurrentChapter();
        level = LevelManager.Instance.CurrentLevel;
        levelInfo = LevelManager.Instance.GetLevelInfo(chapterInfo,level);
        // The session is created before SetupBottomBar because the bar's difference count comes
        // from gameSession.Answers.
        gameSession = LevelManager.Instance.CreateSession(chapterInfo,levelInfo);
        gameArea.SetGameSession(gameSession);
        SetupBottomBar();

        GameEvents.GameWinEvent.AddListener(OnWin);
        GameEvents.GameResumeEvent.AddListener(OnResume);
        GameEvents.ClickMatchedEvent.AddListener(OnMatchedEvent);
        GameEvents.ClickWrongEvent.AddListener(OnWrongEvent);

        GameEvents.ClickMatchedPositionEvent.AddListener(OnMatchedPositionEvent);

        GameEvents.ReliveTimerDialogResume.AddListener(OnReliveTimerDialogResume);
        GameEvents.GameAddTimeEvent.AddListener(OnGameAddTime);

        GameEvents.PlayHintVideoOnEndEvent.AddListener(SetPlayHintVideoOnEnd);
        Reg.EventDispatcher.AddEventListener<AppEvent<string>>("hintVideoRewarded", OnHintVideoRewarded);
        Reg.EventDispatcher.AddEventListener<AppEvent>("hintVideoClosed", OnHintVideoClosed);
        PreLoadAds();

        // ShowOpening can pause the level for the case-file intro; its completion callback calls
        // OnResume.
        ShowOpening();

        if (chapter == 1 && level == 1)
        {
            // Step 1 of the tutorial guide; OnMatchedEvent shows the later steps as each match is
            // made.
            gameArea.ShowGuide(1, null);
        }

        UserStrategy.ShowNotificationGuide();
        // Counts level starts toward interstitial pacing; ShowInterstitialAdOrHintAd sets it back
        // to zero.
        UserStrategy.retryCountForAd++;

        hintCoinText.text = ConfigController.GetHintCoin().ToString();
        UserStrategy.RecordCurPlayLevel();

        // Starts the auto-hint cycle; ScheduleAutoHint returns at once unless retention test mode
        // is on and the chapter is 1 or 2.
        ScheduleAutoHint(TIME_WAIT_SHOW_HINT_BTN_ANIM);
    }

    private void PreLoadAds()
    {
        if(!AppRewardAd.Hint.IsLoaded())
        {
            AppRewardAd.Hint.LoadAd();
        }

        // The relive ad is loaded only for players down to one heart or fewer, and only after a
        // minute of play.
        if (WalletManager.Instance.Hearts <= 1)
        {
            Timer.Schedule(60.0f, () => {
                if (!AppRewardAd.Relive.IsLoaded())
                {
                    AppRewardAd.Relive.LoadAd();
                }
            }, this);
        }

        PreLoadFloatVideoAds();
        PreLoadInHouseAdsInFinal();
    }

    /// <summary>
    /// Drives the hint-button idle timer once per frame after the other updates.
    /// </summary>
    void LateUpdate()
    {
        TimingForHintButtonAnim();
    }

    void OnDestroy()
    {
        // Stopping the pending auto-hint coroutine keeps it from firing ShowAutoHint on a
        // destroyed controller.
        if (autoHintCoroutine != null)
        {
            StopCoroutine(autoHintCoroutine);
            autoHintCoroutine = null;
        }
        GameEvents.GameWinEvent.RemoveListener(OnWin);
        GameEvents.GameResumeEvent.RemoveListener(OnResume);
        GameEvents.ClickMatchedEvent.RemoveListener(OnMatchedEvent);
        GameEvents.ClickWrongEvent.RemoveListener(OnWrongEvent);
        GameEvents.ClickMatchedPositionEvent.RemoveListener(OnMatchedPositionEvent);
        GameEvents.ReliveTimerDialogResume.RemoveListener(OnReliveTimerDialogResume);
        GameEvents.GameAddTimeEvent.RemoveListener(OnGameAddTime);
        GameEvents.PlayHintVideoOnEndEvent.RemoveListener(SetPlayHintVideoOnEnd);
        Reg.EventDispatcher.RemoveEventListener<AppEvent<string>>("hintVideoRewarded", OnHintVideoRewarded);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>("hintVideoClosed", OnHintVideoClosed);
    }

    /// <summary>
    /// A get-coins video can only start while the level runs; the hint video played once the level
    /// is over pays nothing.
    /// </summary>
    void OnHintVideoRewarded(AppEvent<string> evt)
    {
        isRewarded = gameState != GameState.GameOver;
    }

    /// <summary>
    /// A rewarded close of a get-coins video pays 200 coins once and counts the video.
    /// </summary>
    void OnHintVideoClosed(AppEvent evt)
    {
        if (isRewarded)
        {
            isRewarded = false;
            watchHintAdCount++;
            AddCoinsAnimation.AddCoins(200, hintButton.transform.position);
        }
    }

    /// <summary>
    /// Back is always consumed here and acts as a pause.
    /// </summary>
    protected override bool HandleBackEvent()
    {
        OnPauseClick();
        return true;
    }

    /// <summary>
    /// answerOrder is 1-based, which is why the guide reads Answers[answerOrder - 1].
    /// </summary>
    private void OnMatchedEvent(int answerOrder)
    {
        SoundManager.RightSound();
        hintButton.StopAnim();
        ResetTimingForHintButtonAnim();
        // A hint zooms the picture; the next correct match undoes that zoom once.
        if (zoomOutOnCorrect)
        {
            zoomOutOnCorrect = false;
            gameArea.ResetPictureZoom();
        }
        matchCount++;
        int displayLevel = LevelManager.Instance.GetDisplayLevel();
        // The double-reward and interstitial ads are preloaded only on the first match, so they
        // can be ready by the end of the level without loading on every tap.
        if (matchCount == 1 && GiftManager.Instance.IsShowRewardButton(displayLevel) 
            && !AppRewardAd.Double.IsLoaded())
        {
            AppRewardAd.Double.LoadAd();
        }
        if (matchCount == 1 && UserStrategy.ShouldShowInterstialAd(displayLevel)
            && !AppInterstialAd.isAdLoaded(2))
        {
            AppInterstialAd.LoadAd(2);
        }
        if (chapter == 1 && level == 1)
        {
            // The guide step is matchCount + 1 because step 1 was already shown in Start; after
            // the first match step 2 shows.
            gameArea.ShowGuide(matchCount + 1, gameSession.Answers[answerOrder-1]);
        }
        // Each match restarts the auto-hint delay from the full wait.
        ScheduleAutoHint(TIME_WAIT_SHOW_HINT_BTN_ANIM);

        FirebaseAnalyticsUtil.recordUserBehavior("Play_tap_ok_"+matchCount);
    }

    /// <summary>
    /// Collects the clue tied to the matched position if the level has one; otherwise it only ticks
    /// the bottom bar.
    /// </summary>
    protected void OnMatchedPositionEvent(AnswerPosition answerPosition)
    {
        if(answerPosition == null)
        {
            return;
        }
        
        Sprite clueSprite = null;
        foreach (Clue clue in levelInfo.Clues)
        {
            if (clue.Order == answerPosition.Order)
            {
                clueSprite = clue.GetSprite();
                // Recorded before the delayed collection starts, so OnWin measures from the moment
                // of the match.
                collectClueTime = Time.realtimeSinceStartup;
                // After 0.3 seconds the clue flies to the collection, and the bottom bar tick and
                // fireworks run from its completion callback.
                Timer.Schedule(0.3f, () =>
                {
                    Action bingoAction = () =>
                    {
                        DifferencesListItem item = bottomBar.Bingo(clueSprite);
                        ClueFireworksAnim.Show(answerPosition.Position, item.transform.position, null);
                    };
                    ClueCollection.Collect(canvas.transform, chapterInfo.StoryId, clueSprite, clue, bingoAction);
                }, this);

                // Clue progress is counted only while playing beyond the furthest passed level, so
                // replays do not count it again.
                if (LevelManager.Instance.GetDisplayLevel() > LevelManager.Instance.GetPassedDisplayLevel())
                {
                    UserStrategy.OnClueFound();
                }

                break;
            }
        }
        // No clue has this order, so the bottom bar is ticked at once with a null sprite.
        if (clueSprite == null)
        {
            DifferencesListItem item = bottomBar.Bingo(clueSprite);
            ClueFireworksAnim.Show(answerPosition.Position,item.transform.position, null);
        }
    }

    private void OnWrongEvent()
    {
        // Caps the reduce-timer effect at the number of punishments the total time can hold; for
        // example a total of 120 seconds and a punishment of 10 shows it for wrong counts 0 to 11,
        // that is the first 12 wrong taps.
        if (wrongCount < (TIME_TOTAL / TIME_DECREASE_ON_WRONG))
        {
            Instantiate(reduceTimerPrefab, canvas.transform);
        }

        SoundManager.WrongSound();
        bottomBar.Wrong();
        Vibrate();
        wrongCount++;
        if(wrongCount >= 1)
        {
            hintButton.PlayAnim();
        }
        // Only the first nine wrong taps are sent as separate analytics events.
        if (wrongCount < 10)
        {
            FirebaseAnalyticsUtil.recordUserBehavior("Play_tap_error_"+wrongCount);
        }
    }

    void Vibrate()
    {
        Handheld.Vibrate();
    }


    void SetupBottomBar()
    {
        bottomBar.SetDifferencesCount(gameSession.Answers.Length);
        // The bar calls OnTimeout when its timer runs out, which routes into OnFail.
        bottomBar.OnTimeoutAction = OnTimeout;
    }

    // callback

    public void OnPauseClick()
    {
        // Quitting from pause costs a heart only after 30 or more seconds of play.
        DialogUtil.ShowDialogWithContext("PauseDialog", new PauseDialogContext() { ConsumesHeartIfQuit = bottomBar.GetElapsedTime() >= 30 });
        OnPause();
        FirebaseAnalyticsUtil.recordUserBehavior("Play_pause");
    }

    public void OnPause()
    {
        gameState = GameState.Pause;
        bottomBar.Pause();
        gameArea.BlockClick(true);
    }

    public void OnResume()
    {
        gameState = GameState.Ready;
        bottomBar.Resume();
        gameArea.BlockClick(false);
    }

    /// <summary>
    /// Unlike OnResume, Reset restarts the bottom bar timer, so the player gets a new round of time
    /// after the relive.
    /// </summary>
    public void OnRelive()
    {
        gameState = GameState.Ready;
        bottomBar.Reset();
        gameArea.BlockClick(false);
    }

    /// <summary>
    /// Order of checks: state, then a hint already on screen, then a paid-for hint, then a free
    /// hint, then a hint ad. The button animation is stopped even when the click is then ignored.
    /// </summary>
    public void OnHintClick()
    {
        if (gameState != GameState.Ready)
        {
            return;
        }

        SoundManager.HintSound();

        hintButton.StopAnim();
        ResetTimingForHintButtonAnim();

        if (isHintOnGoing)
        {
            return;
        }

        if(immediateHint)
        {
            ShowHint(true);
            FirebaseAnalyticsUtil.recordUserBehavior("Play_hint_free");
            return;
        }

        // Using a free hint also sets immediateHint, so the rest of this level's hints cost
        // nothing more.
        if(UserStrategy.GetFreeHint() > 0)
        {
            immediateHint = true;
            UserStrategy.ConsumeFreeHint();
            ShowHint(true);

            FirebaseAnalyticsUtil.recordUserBehavior("Play_hint_free");

            return;
        }

        // With no ad ready, no hint is given; a reload is requested so a later click may succeed.
        if(!AppRewardAd.Hint.IsLoadedWhenShow())
        {
            PlatformUtils.ShowToast("Ads is not available, try again later.");
            AppRewardAd.Hint.LoadAd();

            FirebaseAnalyticsUtil.recordUserBehavior("Play_hint_adunfill");

            return;
        }

        // The hint is shown now and the ad is only flagged; OnWin or OnFail plays it once the
        // level is over.
        immediateHint = true;
        ShowHint(true);
        SetPlayHintVideoOnEnd();

        FirebaseAnalyticsUtil.recordUserBehavior("Play_hint_adfill");
    }

    /// <summary>
    /// Only one auto-hint coroutine runs at a time, because any pending one is stopped before a new
    /// one starts.
    /// </summary>
    void ScheduleAutoHint(float delay)
    {
        if (!UserStrategy.IsRetentionTestMode())
            return;
        if (chapter > 2)
            return;
        if (autoHintCoroutine != null)
        {
            StopCoroutine(autoHintCoroutine);
            autoHintCoroutine = null;
        }
        autoHintCoroutine = StartCoroutine(DelayShowAutoHint(delay));
    }

    /// <summary>
    /// After the first delay the auto-hint repeats every 16 seconds until it is stopped or
    /// rescheduled.
    /// </summary>
    IEnumerator DelayShowAutoHint(float delay)
    {
        yield return new WaitForSeconds(delay);
        ShowAutoHint();
        autoHintCoroutine = null;
        ScheduleAutoHint(16);
    }

    public void OnGetCoinsClick()
    {
        if (gameState != GameState.Ready)
        {
            return;
        }

        if (!AppRewardAd.Hint.IsLoadedWhenShow())
        {
            PlatformUtils.ShowToast("Ads is not available, try again later.");
            AppRewardAd.Hint.LoadAd();
            return;
        }

        // Config decides whether the player sees a dialog first or goes straight to the reward
        // video; the 200-coin reward is paid in OnHintVideoClosed.
        if (ConfigController.ShouldShowGetCoinsDialog())
        {
            DialogUtil.ShowDialog("GetCoinsDialog");
        }
        else
        {
            AppRewardAd.Hint.ShowAd();
        }
    }

    public void OnFeedbackClicked()
    {
        SoundManager.ClickSound();
        DialogUtil.ShowDialogWithContext("PreferDialog", new PreferDialogContext(levelInfo.Id.ToString()));
        OnPause();
        PlatformUtils.ReportEvent("game", "feedBack", "click");
    }

    public void OnTimeout()
    {
        OnFail();
    }

    /// <summary>
    /// The GameOver guard makes repeated calls, such as a timeout after another failure, do
    /// nothing.
    /// </summary>
    public void OnFail()
    {
        if (gameState != GameState.GameOver)
        {
            gameState = GameState.GameOver;
            gameArea.BlockClick(true);

            gameArea.HideHint();
            bottomBar.OnFail();

            float soundTime = 2.3f;

            // A player with at least 200 coins gets the time-out dialog once; the hint ad flag is
            // handed to that dialog instead of being played here.
            if (!timeOutHasShown && WalletManager.Instance.Coins >= 200)
            {
                timeOutHasShown = true;
                DialogUtil.ShowDialogWithContext("TimeOutDialog", new TimeOutDialogContext(chapter,false){ PlayHintOnFail= shouldPlayHintVideoOnEnd } );
            }
            else
            {
                // A pending hint ad starts 1.8 seconds in, that is 2.3 minus 0.5.
                float delayTime = soundTime - 0.5f;
                if (shouldPlayHintVideoOnEnd)
                {
                    Timer.Schedule(delayTime, () => {
                        AppRewardAd.Hint.ShowAd();
                        FirebaseAnalyticsUtil.recordUserBehavior("Finish_hint_ad_play");
                    }, this);
                }
                DialogUtil.ShowDialogWithContext("FailureDialog", new FailureDialogContext() { StoryId = chapterInfo.StoryId });
            }

            string timeEvent = string.Format("{0}@{1}", wrongCount, watchHintAdCount.ToString());
            int displayLevel = LevelManager.Instance.GetDisplayLevel();
            // Level keys use three-digit padding: display level 7 and level id 42 give "L007_042".
            PlatformUtils.ReportRealTimeEvent("level_fail", string.Format("L{0:000}_{1:000}", displayLevel, levelInfo.Id), timeEvent);
            System.Text.StringBuilder diffLeftNums = new System.Text.StringBuilder();
            // Lists the 1-based numbers of unmatched differences joined by underscores; with five
            // answers and only 1 and 3 matched the value is "2_4_5".
            for (int i = 0; i < gameSession.Answers.Length; ++i)
            {
                PictureAnswer pictureAnswer = gameSession.Answers[i];
                if (!pictureAnswer.Matched)
                {
                    if (diffLeftNums.Length > 0)
                    {
                        diffLeftNums.Append("_");
                    }
                    diffLeftNums.Append(i + 1);
                }
            }
            PlatformUtils.ReportRealTimeEvent("diff_left", string.Format("L{0:000}_{1:000}", displayLevel, levelInfo.Id), diffLeftNums.ToString());
        }
    }

    public void OnReliveTimerDialogResume(bool isConsumeHeart)
    {
        // If the player paid with a heart the level ends with the failure dialog; otherwise the
        // level is revived.
        if (isConsumeHeart)
        {
            DialogUtil.ShowDialogWithContext("FailureDialog", new FailureDialogContext() { StoryId = chapterInfo.StoryId });
        }
        else
        {
            OnRelive();
        }
    }

    public void OnWin()
    {
        gameState = GameState.GameOver;
        gameArea.BlockClick(true);
        bottomBar.OnWin();
        gameArea.HideHint();

        float soundTime = 2.2f;

        // If no clue was collected, collectClueTime is zero and the interval is the whole run
        // time, so no padding is added.
        float collectClueInterval = Time.realtimeSinceStartup - collectClueTime;
        // Waits for the clue animation to finish; for example a clue collected 1.0 second earlier
        // gives 2.2 + 1.8 = 4.0 seconds of sound delay and ads at 3.5 seconds.
        if (collectClueInterval < TIME_DELAY_AFTER_COLLECT_CLUE)
        {
            soundTime += TIME_DELAY_AFTER_COLLECT_CLUE - collectClueInterval;
        }

        float delayTime = soundTime - 0.5f;
        // A flagged hint ad takes the place of the interstitial; the two never both play from
        // here.
        if (shouldPlayHintVideoOnEnd)
        {
            Timer.Schedule(delayTime, () => {
                AppRewardAd.Hint.ShowAd();
                FirebaseAnalyticsUtil.recordUserBehavior("Finish_hint_ad_play");
            }, this);
        }
        else
        {
            int displayLevel = LevelManager.Instance.GetDisplayLevel();
            Timer.Schedule(delayTime, () =>
            {
                ShowInterstitialAdOrHintAd(displayLevel);
            }, this);
        }


        // The last level of a chapter is the one whose number equals the chapter's level count.
        bool isChapterEnd = chapterInfo.LevelList.Length == level;
        // First pass means beyond the stored progress: with PassedChapter 2 and PassedLevel 5,
        // chapter 3 level 6 counts, as does any level of chapter 4 or later.
        bool isFirstPass = chapter > LevelManager.Instance.PassedChapter + 1 || (chapter == LevelManager.Instance.PassedChapter + 1 && level > LevelManager.Instance.PassedLevel);

        Timer.Schedule(soundTime, delegate() {

            SoundManager.WinSound();

            if (!isChapterEnd)
            {
                DialogUtil.ShowDialogWithContext("WinDialog", new WinDialogContext(chapter, level, floatVideoAd,isFirstPass, isChapterEnd, inHouseAdLargeImg));
            }
            else
            {
                // Chapters are 1-based and endings is 0-based; without a matching ending the win
                // dialog is shown directly.
                int index = chapter - 1;
                if (index < endings.Length && endings[index] != null)
                {
                    StoryEnding storyEnding = Instantiate(endings[index]);
                    // With an ending, the win dialog waits until the ending reports completion.
                    storyEnding.Completion = () => {
                        DialogUtil.ShowDialogWithContext("WinDialog", new WinDialogContext(chapter, level, floatVideoAd, isFirstPass, isChapterEnd, inHouseAdLargeImg));
                    };
                }
                else
                {
                    DialogUtil.ShowDialogWithContext("WinDialog", new WinDialogContext(chapter, level, floatVideoAd, isFirstPass, isChapterEnd, inHouseAdLargeImg));
                }
            }
        }, this);

        LevelManager.Instance.Win();

        int watchHintCnt = watchHintAdCount;
        string timeEvent = string.Format("{0}@{1}@{2}", wrongCount, watchHintCnt.ToString(), bottomBar.GetElapsedTime());
        // Read after LevelManager.Instance.Win() and lowered by one, while the fail report uses
        // the display level as it stands.
        int realDisplayLevel = LevelManager.Instance.GetDisplayLevel() - 1;
        PlatformUtils.ReportRealTimeEvent("level_finish", string.Format("L{0:000}_{1:000}", realDisplayLevel, levelInfo.Id), timeEvent);

        SimpleJSON.JSONObject node = new SimpleJSON.JSONObject();
        node.Add("wrong_count", wrongCount);
        node.Add("watch_video_count", watchHintCnt);
        node.Add("total_time_used", bottomBar.GetElapsedTime());
        node.Add("retention_mode", PlatformUtils.GetRetentionTestMode());
        node.Add("level_info", string.Format("L{0:000}_{1:000}", realDisplayLevel, levelInfo.Id));
        FirebaseAnalyticsUtil.SendEvent("level_finish", node.ToString());


        string eventName = string.Empty;
        if (realDisplayLevel == 10)
        {
            eventName = "level_finish_10";
        }
        else if(realDisplayLevel == 30)
        {
            eventName = "level_finish_30";
        }
        if (!string.IsNullOrEmpty(eventName))
        {
            FirebaseAnalyticsUtil.SendEvent(eventName, node.ToString());
        }

        // Only levels 20, 35 and 50 map to an aggregate id; other levels still log with id 0.
        int aggregateEventID = 0;
        switch (realDisplayLevel)
        {
            case 20:
                aggregateEventID = 1001;
                break;
            case 35:
                aggregateEventID = 1002;
                break;
            case 50:
                aggregateEventID = 1003;
                break;
        }

        PlatformUtils.LogAggregateEvent(aggregateEventID, null);
    }

    void ShowInterstitialAdOrHintAd(int displayLevel)
    {
        // The interstitial is shown only where no reward button is offered, the user strategy
        // allows it and the ad is ready; it is then reloaded for the next level.
        if (!GiftManager.Instance.IsShowRewardButton(displayLevel) && UserStrategy.ShouldShowInterstialAd(displayLevel) &&
            AppInterstialAd.IsAdLoadedWhenShow(2))
        {
            AppInterstialAd.ShowAd(2);
            CPlayerPrefs.RecordInterstialShowTime();
            UserStrategy.retryCountForAd = 0;
            AppInterstialAd.LoadAd(2);

            FirebaseAnalyticsUtil.recordUserBehavior("Finish_interstitial_ad_show");
        }
        // Every tenth display level also sets the ad retry count back to zero, whether or not an
        // ad was shown.
        if (displayLevel % 10 == 0)
        {
            UserStrategy.retryCountForAd = 0;
        }
    }

    /// <summary>
    /// Auto hints appear only while playing and with 40 seconds or less left on the timer.
    /// </summary>
    void ShowAutoHint()
    {
        if (gameState != GameState.Ready)
        {
            return;
        }
        if (bottomBar.GetTimeLeft() > 40f)
        {
            return;
        }

        gameArea.ShowAutoHint();
    }

    /// <summary>
    /// Any earlier hint is hidden first so only one marker shows; if no position is returned,
    /// isHintOnGoing stays true and later hint clicks are ignored.
    /// </summary>
    void ShowHint(bool consumedCoins)
    {
        isHintOnGoing = true;
        gameArea.HideHint();

        AnswerPosition answerPosition = gameArea.ShowHint();
        if (answerPosition != null)
        {
            zoomOutOnCorrect = true;
            FloatHint.Show(canvas, hintButton.transform.position, answerPosition, () => {
                isHintOnGoing = false;
            });
        }

        LogHint(answerPosition, consumedCoins);
        ScheduleAutoHint(TIME_WAIT_SHOW_HINT_BTN_ANIM);
    }

    /// <summary>
    /// Only level 1 of a chapter has an opening; if it needs the case file the level is paused,
    /// with the bar mask hidden, until the opening's callback resumes it.
    /// </summary>
    void ShowOpening()
    {
        if (level == 1)
        {
            bool needCaseFileInfo= Opening.Show(canvas.transform, chapter, level, () => {
                OnResume();
            });

            if (needCaseFileInfo)
            {
                OnPause();
                bottomBar.HideMask();
            }
        }
    }

    void ShowSynopsis()
    {
        if (level == 1 && chapter == 1)
        {
            bool playedSynopsis = false;
            int index = chapter - 1;
            if (!HasPlayedSynopsis() && synopses != null && index < synopses.Length)
            {
                GameObject synopsis = synopses[index];
                if (synopsis)
                {
                    playedSynopsis = true;
                    Instantiate(synopsis);
                    MarkSynopsisPlayed();
                }
            }
        }
    }

    private bool HasPlayedSynopsis()
    {
        return synopsisPlayedChapter != null && synopsisPlayedChapter.Contains(chapter);
    }

    private void MarkSynopsisPlayed()
    {
        if (synopsisPlayedChapter == null)
        {
            synopsisPlayedChapter = new HashSet<int>();
        }
        synopsisPlayedChapter.Add(chapter);
    }

    private void ShowCaseFile(float delay)
    {
        if (level == 1)
        {
            bottomBar.Pause();
            CaseInfoDialog.Show(chapter, true, delay, inHouseAdLargeImg);
        }
    }

    /// <summary>
    /// Unlike the win and fail reports, this key uses chapter and level, so chapter 2 level 3 gives
    /// "L002_003".
    /// </summary>
    void LogHint(AnswerPosition answerPosition, bool isConsumedCoins)
    {
        if (answerPosition != null)
        {
            PlatformUtils.ReportEvent("hint_click", string.Format("L{0:000}_{1:000}", chapter, level), string.Format("{0}_{1}", answerPosition.Order.ToString(), isConsumedCoins ? "1" : "0"));
        }
    }

    /// <summary>
    /// Once the countdown reaches zero, PlayAnim is called every frame until a match or a hint
    /// click resets the wait.
    /// </summary>
    private void TimingForHintButtonAnim()
    {
        if(waitToShowHintBtnAnim > 0)
        {
            waitToShowHintBtnAnim -= Time.deltaTime;
        }
        else
        {
            hintButton.PlayAnim();
        }
    }

    private void ResetTimingForHintButtonAnim()
    {
        waitToShowHintBtnAnim = TIME_WAIT_SHOW_HINT_BTN_ANIM;
    }

    /// <summary>
    /// Extra time restarts play through OnResume after the bar shows the added seconds.
    /// </summary>
    void OnGameAddTime(float extraTime)
    {
        bottomBar.PlayAddTimeAnim(true, extraTime);
        OnResume();
    }

    /// <summary>
    /// Sets the flag read by OnWin and OnFail and shows the tip that the ad will play at the end.
    /// </summary>
    void SetPlayHintVideoOnEnd()
    {
        shouldPlayHintVideoOnEnd = true;
        Instantiate(hintTipPrefab, canvas.transform);
    }

    private void PreLoadFloatVideoAds()
    {
        // No float video ad is made when a ready interstitial is due, so floatVideoAd can stay
        // null when passed to the win dialog.
        int displayLevel = LevelManager.Instance.GetDisplayLevel();
        if (UserStrategy.ShouldShowInterstialAd(displayLevel) && AppInterstialAd.IsAdLoadedWhenShow(2))
        {
            return;
        }

        GameObject floatVideoAdObj = FloatVideoAd.createObject(transform.gameObject);
        if (floatVideoAdObj)
        {
            floatVideoAd = floatVideoAdObj.GetComponent<FloatVideoAd>();
        }
    }

    private void PreLoadInHouseAdsInFinal()
    {
        // The large in-house ad is preloaded now so the win dialog and case file can show it;
        // otherwise the field stays null.
        if (UserStrategy.IsShowInHouseAdInFinal())
        {
            inHouseAdLargeImg = new InHouseAdLargeImg();
            inHouseAdLargeImg.preload();
        }
    }
}
