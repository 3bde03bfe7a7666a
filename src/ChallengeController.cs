/*
 * Runs an endless "find the item" challenge round in which each correct tap scores a point, saves
 * the best score and loads a fresh level, while a wrong tap or a timeout ends the run. Start reads
 * the stored best score, picks the per-type config from the lazily built ChallengeConfig map,
 * loads the first level and subscribes to game and ad events, which OnDestroy unsubscribes in
 * matching pairs. The gameState field gates player input: hint and get-coins clicks only act in
 * Ready. OnFail shows the result dialog, whose callbacks may grant a capped daily heart reward or
 * a single revive.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public enum GameState
{
    Ready,
    Idle,
    GameOver,
    Pause
}

public enum ChallengeType
{
    FromServer = 0,
    Diminishing = 1,
    Timing,
}

public class ChallengeController : BaseController
{
    public Canvas canvas;
    public HintButton hintButton;
    public Text hintCoinText;
    public GameObject hintTipPrefab;
    public ChallengeTimer challengeTimer;
    public Text ScoreText;
    public Transform levelContainer;
    public Image shadow;
    public static ChallengeType challengeType;
    private GameState gameState;
    private int score;
    private int bestScore;
    /// <summary>
    /// Daily cap on heart rewards granted by RewardCallBack; the count resets on the first reward
    /// of a new calendar day.
    /// </summary>
    public const int RewardUpperLimit = 5;
    private bool isRewarded;

    /// <summary>
    /// Passed to SetDifficulty on every level load; starts at config.scale and, in Diminishing
    /// mode, drops by 0.1 every third point.
    /// </summary>
    private float difficultyScale = 1f;
    private bool immediateHint;
    private int watchHintAdCount;
    /// <summary>
    /// Blocks repeated hint clicks until LoadLevel clears it for the next level.
    /// </summary>
    private bool isHintOnGoing;
    private ChallengeInitItems challengeInitItems;
    private ChapterInfo chapterInfo;
    private LevelInfo levelInfo;
    private ChallengeConfig config;
    private int chapter;
    private int level;
    private int matchCount;
    private float collectClueTime;

    /// <summary>
    /// Once the unlock dialog succeeds, later hints in this run skip the dialog.
    /// </summary>
    private bool isHintCoinConsumed;
    private bool shouldPlayHintVideoOnEnd;
    private bool zoomOutOnCorrect;
    /// <summary>
    /// Limits the run to one revive; OnFail passes its negation as CanRevive.
    /// </summary>
    private bool hasRevivedWithShare;

    /// <summary>
    /// Builds the map on first access, so closures inside it capture this instance's timer and
    /// fields.
    /// </summary>
    public Dictionary<ChallengeType, ChallengeConfig> ChallengeConfig
    {
        get
        {
            if (challengeConfig == null)
            {
                LoadConfig();
            }
            return challengeConfig;
        }
    }

    private Dictionary<ChallengeType, ChallengeConfig> challengeConfig;

    /// <summary>
    /// Diminishing gives 20 seconds per level, and its next action lowers difficulty when the score
    /// is a multiple of 3 (score 3 takes 1.0 to 0.9, score 6 to 0.8) and then swaps levels after
    /// one second. Timing gives 60 seconds at scale 0.3, and its timer action passes FinishAni to
    /// AddTime along with 2 seconds. FromServer gets no entry.
    /// </summary>
    private void LoadConfig()
    {
        var dic = new Dictionary<ChallengeType, ChallengeConfig>();
        dic.Add(ChallengeType.Diminishing, new ChallengeConfig() { time = 20, scale = 1, rewardScore = 22, timerAction = () => { challengeTimer.Reset(); }, nextAction = () => { if (score % 3 == 0) { difficultyScale -= 0.1f; } Timer.Schedule(1, () => { FinishAni(); }, this); } });
        dic.Add(ChallengeType.Timing, new ChallengeConfig() { time = 60, scale = 0.3f, rewardScore = 10, timerAction = () => { challengeTimer.AddTime(2, FinishAni); } });
        challengeConfig = dic;
    }

    // Use this for initialization
    void Start()
    {
        // Must run before gameplay so SaveScore compares against the stored best.
        ReadScore();
        config = ChallengeConfig[challengeType];
        difficultyScale = config.scale;
        LoadLevel(difficultyScale);
        if (!CPlayerPrefs.GetBool("is_quiet_music", false))
        {
            SoundManager.PlayLevelMusic();
        }

        // Input stays locked until the page transition finishes.
        Timer.Schedule(TransitionHelper.PageTransitionDuration, () =>
        {
            gameState = GameState.Ready;
        }, this);

        chapter = LevelManager.Instance.CurrentChapter;
        chapterInfo = LevelManager.Instance.GetCurrentChapter();
        level = LevelManager.Instance.CurrentLevel;
        levelInfo = LevelManager.Instance.GetLevelInfo(chapterInfo, level);
        GameEvents.GameResumeEvent.AddListener(OnResume);
        GameEvents.ClickMatchedEvent.AddListener(OnMatchedEvent);
        GameEvents.ClickWrongEvent.AddListener(OnWrongEvent);
        GameEvents.ChallengeTimeOutEvent.AddListener(OnTimeOut);
        GameEvents.ChallengeTimeLeftEvent.AddListener(OnTimeLeft);
        GameEvents.ChallengeReviveEvent.AddListener(OnRevive);
        Reg.EventDispatcher.AddEventListener<AppEvent<string>>("hintVideoRewarded", OnHintVideoRewarded);
        Reg.EventDispatcher.AddEventListener<AppEvent>("hintVideoClosed", OnHintVideoClosed);
        PreLoadAds();
        // Counted once per challenge entry.
        UserStrategy.retryCountForAd++;

        hintCoinText.text = UserStrategy.hintCoinPrice.ToString();

        ScoreText.text = "SCORE: " + score;
    }

    /// <summary>
    /// Reuses nothing between levels: the previous instance's spawned items are released and its
    /// object destroyed before a new copy of the prefab is loaded and placed under levelContainer.
    /// </summary>
    private void LoadLevel(float scale)
    {
        if (null != challengeInitItems)
        {
            Singleton<ChallengeAssetManager>.Instance.UnSpawnItems();
            Destroy(challengeInitItems.gameObject);
        }
        challengeInitItems = Resources.Load<ChallengeInitItems>("Challenge/Challenge");
        challengeInitItems = Instantiate(challengeInitItems, levelContainer);
        challengeInitItems.SetDifficulty(difficultyScale);
        isHintOnGoing = false;
        if (challengeInitItems.option_answer)
        {
            // The title takes the last underscore-separated part of the answer object's name, so
            // "x_y_Apple" shows "Find The Apple".
            string[] names = challengeInitItems.option_answer.name.Split('_');
            challengeTimer.SetTitle(String.Format("Find The {0}", names[names.Length - 1]));
        }
        // Re-sends the full time limit on every level load.
        GameEvents.ChallengeTimeLimitEvent.Invoke(config.time);
    }

    private void PreLoadAds()
    {
    }

    private void OnDestroy()
    {
        Singleton<ChallengeAssetManager>.Instance.Clear();
        GameEvents.GameResumeEvent.RemoveListener(OnResume);
        GameEvents.ClickMatchedEvent.RemoveListener(OnMatchedEvent);
        GameEvents.ClickWrongEvent.RemoveListener(OnWrongEvent);
        GameEvents.ChallengeTimeOutEvent.RemoveListener(OnTimeOut);
        GameEvents.ChallengeTimeLeftEvent.RemoveListener(OnTimeLeft);
        GameEvents.ChallengeReviveEvent.RemoveListener(OnRevive);
        Reg.EventDispatcher.RemoveEventListener<AppEvent<string>>("hintVideoRewarded", OnHintVideoRewarded);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>("hintVideoClosed", OnHintVideoClosed);
    }

    /// <summary>
    /// A get-coins video can only start while the run goes on; the hint video played once the run
    /// is over pays nothing.
    /// </summary>
    private void OnHintVideoRewarded(AppEvent<string> evt)
    {
        isRewarded = gameState != GameState.GameOver;
    }

    /// <summary>
    /// A rewarded close of a get-coins video pays 200 coins once and counts the video.
    /// </summary>
    private void OnHintVideoClosed(AppEvent evt)
    {
        if (isRewarded)
        {
            isRewarded = false;
            watchHintAdCount++;
            AddCoinsAnimation.AddCoins(200, hintButton.transform.position);
        }
    }

    protected override bool HandleBackEvent()
    {
        OnPauseClick();
        return true;
    }

    /// <summary>
    /// The timer stays paused here until FinishAni resumes it after the next level is in place.
    /// </summary>
    private void OnMatchedEvent(int order)
    {
        SoundManager.RightSound();
        challengeTimer.Pause();
        score++;
        SaveScore();
        ScoreText.text = "SCORE: " + score;
        LoadNextLevel();
    }

    private void LoadNextLevel()
    {

        config.InvokeAction();

    }

    /// <summary>
    /// Fades the shadow to 0.9 over 0.25 s and blocks raycasts so no taps land mid-swap. At full
    /// shade it loads the next level and resumes the timer, then fades back over 0.25 s, for 0.5 s
    /// in all, and only re-enables input at the end.
    /// </summary>
    private void FinishAni()
    {
        float time = 0.25f;
        DG.Tweening.Sequence seq = DOTween.Sequence();
        seq.Append(shadow.DOFade(0.9f, time)).AppendCallback(() =>
        {
            shadow.raycastTarget = true;
            LoadLevel(difficultyScale);
            challengeTimer.Resume();
        }).Append(shadow.DOFade(0, time)).OnComplete(() => { shadow.raycastTarget = false; });
    }



    private void OnWrongEvent()
    {
        SoundManager.WrongSound();
        Vibrate();
        OnFail();
    }

    private void Vibrate()
    {
        Handheld.Vibrate();
    }

    public void OnPauseClick()
    {
        DialogUtil.ShowDialogWithContext<PauseDialogContext>(DialogConst.ChallengePauseDialog, new PauseDialogContext
        {
            ConsumesHeartIfQuit = false
        });
        OnPause();
    }

    public void OnPause()
    {
        gameState = GameState.Pause;
        challengeTimer.Pause();
    }

    public void OnResume()
    {
        gameState = GameState.Ready;
        challengeTimer.Resume();
    }

    public void OnRelive()
    {
        gameState = GameState.Ready;
        challengeTimer.Reset();
    }

    /// <summary>
    /// The sound and button animation stop even when a hint is already showing; only the hint
    /// itself is skipped.
    /// </summary>
    public void OnHintClick()
    {
        if (gameState != GameState.Ready)
        {
            return;
        }

        SoundManager.HintSound();
        hintButton.StopAnim();
        if (isHintOnGoing)
        {
            return;
        }

        if (isHintCoinConsumed)
        {
            ShowHint(false);
        }
        else
        {
            DialogUtil.ShowDialogWithContext<UnlockHintDialogContext>(DialogConst.UnlockHintDialog, new UnlockHintDialogContext
            {
                OnHintUnlocked = () =>
                {
                    isHintCoinConsumed = true;
                    ShowHint(true);
                }
            });
        }
    }

    /// <summary>
    /// When the ad is not ready, a load is requested and the player must tap again.
    /// </summary>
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

        if (ConfigController.ShouldShowGetCoinsDialog())
        {
            DialogUtil.ShowDialog(DialogConst.GetCoinsDialog);
        }
        else
        {
            AppRewardAd.Hint.ShowAd();
        }
    }

    public void OnTimeOut()
    {
        OnFail();
    }

    public void OnTimeLeft(float timeLeftEvent)
    {

    }


    /// <summary>
    /// Both a wrong tap and a timeout route here; the GameOver guard keeps the result dialog from
    /// opening twice.
    /// </summary>
    public void OnFail()
    {
        if (gameState == GameState.GameOver)
            return;
        gameState = GameState.GameOver;
        challengeTimer.Pause();
        var scoreResult = new ChallengeScore() { Score = score, BestScore = bestScore, RewardScore = config.rewardScore };

        DialogUtil.ShowDialogWithContext<ChallengeTimeOutDialogContext>(
            DialogConst.ChallengeTimeOutDialog, new ChallengeTimeOutDialogContext(chapter)
            {
                PlayHintOnFail = shouldPlayHintVideoOnEnd,
                ChallengeScore = scoreResult,
                RewardCallBack = RewardCallBack,
                CanRevive = !hasRevivedWithShare
            });
    }

    public void OnWin()
    {
    }

    /// <summary>
    /// A true flag leads to the failure dialog for the chapter's story; false revives the run with
    /// a fresh timer.
    /// </summary>
    public void OnReliveTimerDialogResume(bool isConsumeHeart)
    {
        if (isConsumeHeart)
        {
            DialogUtil.ShowDialogWithContext<FailureDialogContext>(DialogConst.FailureDialog, new FailureDialogContext { StoryId = chapterInfo.StoryId });
        }
        else
        {
            OnRelive();
        }
    }

    private void ShowHint(bool consumedCoins)
    {
        isHintOnGoing = true;
        HintMagnifier.Zoom(challengeInitItems.answer, Vector2.zero);
    }

    /// <summary>
    /// The event name is the zero-padded chapter and level, such as "L003_012"; the value is the
    /// answer order plus "0" when coins were spent, otherwise "1", so order 2 with coins gives
    /// "2_0".
    /// </summary>
    private void LogHint(AnswerPosition answerPosition, bool isConsumedCoins)
    {
        if (answerPosition != null)
        {
            string name = $"L{chapter:000}_{level:000}";
            PlatformUtils.ReportEvent("hint_click", name, $"{answerPosition.Order}_{(isConsumedCoins ? "0" : "1")}");
        }
    }

    /// <summary>
    /// Each mode keeps its own best-score key; other types leave bestScore at 0.
    /// </summary>
    private void ReadScore()
    {
        switch (challengeType)
        {
            case ChallengeType.Diminishing:
                bestScore = (CPlayerPrefs.GetInt("challenge_Diminishin_score", 0));
                break;
            case ChallengeType.Timing:
                bestScore = (CPlayerPrefs.GetInt("challenge_timing_score", 0));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Writes storage only when the current run beats the stored best.
    /// </summary>
    private void SaveScore()
    {
        if (score > bestScore)
        {
            bestScore = score;
            switch (challengeType)
            {
                case ChallengeType.Diminishing:
                    CPlayerPrefs.SetInt("challenge_Diminishin_score", bestScore);
                    break;
                case ChallengeType.Timing:
                    CPlayerPrefs.SetInt("challenge_timing_score", bestScore);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The stored time is written with DateTime.Now.ToString and read back with DateTime.Parse.
    /// With no stored time, the count starts at 0 and becomes 1. If the last reward was on an
    /// earlier day, the count resets, so a stored 5 from yesterday becomes 1 today. On the same
    /// day, a count of 5 or more grants nothing.
    /// </summary>
    private void RewardCallBack(Vector3 targetPos)
    {
        string lastTimeText = CPlayerPrefs.GetString("challenge_reward_time");
        int count = 0;
        if (!String.IsNullOrEmpty(lastTimeText))
        {
            count = CPlayerPrefs.GetInt("challenge_reward_count", 0);
            DateTime lastTime = DateTime.Parse(lastTimeText);
            if (lastTime.Date < DateTime.Now.Date)
            {
                count = 0;
                CPlayerPrefs.SetInt("challenge_reward_count", 0);
            }
            else if (count >= RewardUpperLimit)
            {
                return;
            }
        }

        AddHeartsAnimation.AddHearts(1, targetPos, true);
        CPlayerPrefs.SetInt("challenge_reward_count", ++count);
        CPlayerPrefs.SetString("challenge_reward_time", DateTime.Now.ToString());
    }

    /// <summary>
    /// Both modes revive the same way: state and timer are reset, then FinishAni swaps in a new
    /// level.
    /// </summary>
    public void OnRevive()
    {
        if (!hasRevivedWithShare)
        {
            hasRevivedWithShare = true;
            if (challengeType == ChallengeType.Diminishing)
            {
                OnRelive();
                FinishAni();
            }
            else if (challengeType == ChallengeType.Timing)
            {
                OnRelive();
                FinishAni();
            }
        }
    }
}
