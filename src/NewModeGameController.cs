/*
 * Runs a hidden-mode level scene. Start reads the level time and penalty, loads the current level
 * info, creates its session, instantiates the game-mode prefab matching the level's type, and
 * subscribes to the game events that OnDestroy unsubscribes. Pausing sets Time.timeScale to 0 and
 * blocks clicks on the mode; resuming undoes both. Countdown events start the warning fade and
 * tick sound in the last five seconds. Win or fail events end the game and open
 * NewModeResultDialog with the level and the first-failure flag.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Inspector pair linking a level game type to the mode prefab that plays it.
/// </summary>
[Serializable]
public class GameModePair
{
    public LevelGameType GameType;
    public GameBaseMode GamePrefab;

}

public class NewModeGameController : MonoBehaviour
{
    private const float TIME_DELAY_AFTER_COLLECT_CLUE = 2.8f;     //超时后延迟弹窗时间
    private const float TIME_WAIT_SHOW_HINT_BTN_ANIM = 10f;       //等待播放Hint Button特效时间

    /// <summary>
    /// Read from ConfigController in Start; their ratio bounds how many wrong clicks show the
    /// time-penalty effect.
    /// </summary>
    private float TIME_TOTAL;                        //游戏总时间
    private float TIME_DECREASE_ON_WRONG;            //点击错误之后减的时间


    public Canvas canvas;       //游戏Canvas
    public RectTransform gameAreaTransform;
    public Text levelIdText;            //游戏标题在第几题中的文本
    public HintButton hintButton;
    public RewardedVideoButton videoButton;
    public Text hintCoinText;           //如果消耗金币看广告该值有效
    public GameObject hintTipPrefab;
    public GameObject reduceTimerPrefab;

    private const float TIME_LEFT_TO_WARNING_SOUND = 5.0f;  //最后5秒开始倒计时声音+震动

    //Time Warning Bg
    public Image warningBg;
    /// <summary>
    /// Looping fade sequence on warningBg; StopWarningAnimation kills it.
    /// </summary>
    Sequence warningBgSequence;

    /// <summary>
    /// Toggled on every PlayWarningSound call, so the sound plays on alternate calls.
    /// </summary>
    private bool isSoundWarning;
  



    public GameModePair[] gameModePrefabs;

    private GameBaseMode gameMode;
    private NewModeGameSession gameSession;
    private GameState gameState;

    private int wrongCount;      //错误次数
    private int watchHintAdCount;//观看HINT Ad次数
    private bool isHintOnGoing;  //提示是否正在进行中
    private bool isShowWarning;

    private NewModeChapterInfo chapterInfo;
    private NewModeLevelInfo levelInfo;
    private int chapter;
    private int level;
    private float collectClueTime;  //收集时间
    private bool isHintCoinConsumed;//是否已消耗金币获取提示
    private bool shouldPlayHintVideoOnEnd;  //endGame时间是否播放提示广告，用于回答错误时弹出一个提示告诉用户看广告可以料减时间
    private bool timeOutHasShown;

    public WinAnimPanel winAnimPrefab;

    void Start()
    {
        TIME_TOTAL = ConfigController.GetLevelTime();
        TIME_DECREASE_ON_WRONG = ConfigController.GetPunishTime();

        if (!CPlayerPrefs.GetBool("is_quiet_music", false))
        {
            SoundManager.PlayLevelMusic();
        }

        // gameState becomes Ready only once the page transition duration has elapsed; until then
        // it keeps its default value.
        Timer.Schedule(TransitionHelper.PageTransitionDuration, () =>
        {
            gameState = GameState.Ready;
        }, this);

        level = LevelManager.Instance.NewModeCurrentLevel;
        this.levelInfo = LevelManager.Instance.GetNewModeLevelInfo(level);

        // The session must exist before GenerateGameArea, which hands it to the instantiated mode.
        this.gameSession = LevelManager.Instance.CreateNewModeSession(this.levelInfo);
        GenerateGameArea(levelInfo);

        // Each listener added here is removed in OnDestroy, so the static events hold no handlers
        // of a destroyed controller.
        GameEvents.GameWinEvent.AddListener(OnWin);
        GameEvents.GameStartEvent.AddListener(OnGameStart);
        GameEvents.GameFailEvent.AddListener(OnFail);
        GameEvents.GameResumeEvent.AddListener(OnResume);//游戏暂停按钮
        GameEvents.ClickMatchedEvent.AddListener(OnMatchedEvent);
        GameEvents.ClickWrongEvent.AddListener(OnWrongEvent);
        GameEvents.ClickMatchedPositionEvent.AddListener(OnMatchedPositionEvent);
        GameEvents.ReliveTimerDialogResume.AddListener(OnReliveTimerDialogResume);
        GameEvents.GameCountDownEvent.AddListener(UpdateCountDown);//倒计时数最后几秒，警告提示
    }



    #region 常量

    private float waitToShowHintBtnAnim = TIME_WAIT_SHOW_HINT_BTN_ANIM;

    #endregion

    /// <summary>
    /// 生成游戏区域：当前支持三种模式
    /// 1、直接显示玩法
    /// 2、类似连连看
    /// 3、显示题目选择答案
    /// </summary>
    /// <param name="levelInfo"></param>
    private void GenerateGameArea(NewModeLevelInfo levelInfo)
    {
        // First throws when no pair matches the level's GameType, so gameModePrefabs needs an
        // entry for each type that levels use.
        GameBaseMode gamePrefab = gameModePrefabs.First(x => x.GameType == levelInfo.GameType).GamePrefab;
        this.gameMode = Instantiate(gamePrefab, gameAreaTransform);
        this.gameMode.GameSession = gameSession;
    }

    void OnDestroy()
    {
        GameEvents.GameWinEvent.RemoveListener(OnWin);
        GameEvents.GameStartEvent.RemoveListener(OnGameStart);
        GameEvents.GameFailEvent.RemoveListener(OnFail);
        GameEvents.GameResumeEvent.RemoveListener(OnResume);
        GameEvents.ClickMatchedEvent.RemoveListener(OnMatchedEvent);
        GameEvents.ClickWrongEvent.RemoveListener(OnWrongEvent);
        GameEvents.ClickMatchedPositionEvent.RemoveListener(OnMatchedPositionEvent);
        GameEvents.ReliveTimerDialogResume.RemoveListener(OnReliveTimerDialogResume);
        GameEvents.GameCountDownEvent.RemoveListener(UpdateCountDown);
    }

    private void OnMatchedEvent(int answerOrder)
    {

    }
    
    protected void OnMatchedPositionEvent(AnswerPosition answerPosition)
    {
        if(answerPosition == null)
        {
            return;
        }
    }


    private void OnWrongEvent()
    {
        // Caps the penalty effect. With a 60 second level and a 10 second penalty, only the first
        // 6 wrong clicks (counts 0 to 5) spawn reduceTimerPrefab, while every wrong click is still
        // counted and vibrates.
        if (wrongCount < TIME_TOTAL / TIME_DECREASE_ON_WRONG)
        {
            Instantiate(reduceTimerPrefab, canvas.transform);
        }
        wrongCount++;

        Vibrate();
    }

    private void Vibrate()
    {
        Handheld.Vibrate();
    }

    public void OnPauseClick()
    {
        PauseDialogContext context = new PauseDialogContext();
        // Quitting from this pause dialog is flagged to not consume a heart.
        context.ConsumesHeartIfQuit = false;
        DialogUtil.ShowDialogWithContext<PauseDialogContext>("PauseDialog", context);
        OnPause();
    }

    /// <summary>
    /// Time.timeScale 0 stops scaled time, and BlockClick(true) stops input on the game mode until
    /// OnResume.
    /// </summary>
    public void OnPause()
    {
        gameState = GameState.Pause;

        Time.timeScale = 0f;
        gameMode.BlockClick(true);
    }

    public void OnResume()
    {
        gameState = GameState.Ready;
        Time.timeScale = 1f;

        gameMode.BlockClick(false);
    }

    /// <summary>
    /// Restores Ready state and clicks but leaves Time.timeScale as it is.
    /// </summary>
    public void OnRelive()
    {
        gameState = GameState.Ready;

        gameMode.BlockClick(false);
    }


    // 倒计时最后5秒开启警报
    public void PlayWarningAnimation(bool isLoop)
    {
        warningBg.gameObject.SetActive(true);
        UnityUtil.SetAlpha(warningBg, 0f);
        // One cycle lasts 2 seconds: fade to 0.65 alpha over 0.6 seconds, hold 0.4, fade out over
        // 0.6, hold 0.4. SetLoops(-1) repeats it without end.
        warningBgSequence = DOTween.Sequence()
            .Append(warningBg.DOFade(0.65f, 0.6f).SetEase(Ease.OutCubic)).AppendInterval(0.4f)
            .Append(warningBg.DOFade(0f, 0.6f).SetEase(Ease.OutCubic)).AppendInterval(0.4f);
        if (isLoop)
        {
            warningBgSequence.SetLoops(-1);
        }
    }

    public void StopWarningAnimation()
    {
        warningBg.gameObject.SetActive(false);
        warningBgSequence.Kill();
    }

    /// <summary>
    /// 播放警告声
    /// 倒计时剩5秒之内，会播放警报，每0.5秒播放一次
    /// timeLeft < 0 则不播放
    /// </summary>
    /// <param name="timeLeft"></param>
    public void PlayWarningSound(int timeLeft)
    {
        // Example: with the flag false, calls at 5, 4 and 3 play at 5 and 3; values above 5 or
        // below 0 still flip the flag.
        if (timeLeft <= TIME_LEFT_TO_WARNING_SOUND && timeLeft >= 0 && !isSoundWarning)
        {
            SoundManager.CountDownSound();
        }
        isSoundWarning = !isSoundWarning;
    }

    public void OnTimeout()
    {
        OnFail();
    }

    public void OnFail()
    {
        // The warning stops on every call, but the GameOver check lets only the first fail open
        // the result dialog.
        StopWarningAnimation();
        if (gameState != GameState.GameOver)
        {
            gameState = GameState.GameOver;
            gameMode.BlockClick(true);
            gameMode.HideHint();
            
            DialogUtil.ShowDialogWithContext<NewModeResultDialogContext>("NewModeResultDialog",new NewModeResultDialogContext(levelInfo, false,Reg.isNewModePlayFirstFail));
        }
    }

    /// <summary>
    /// timer复活后的游戏状态恢复
    /// </summary>
    public void OnReliveTimerDialogResume(bool isConsumeHeart)
    {
        // Only a relive that did not consume a heart restores play here.
        if(isConsumeHeart)
        {
        }
        else
        {
            OnRelive();
        }
    }

    public void OnGameStart()
    {
        gameMode.StartGame();
    }

    /// <summary>
    /// 播放Win的动画及胜利音效
    /// </summary>
    public void StartPlayWinAnim()
    {
        WinAnimPanel winPanel = Instantiate(winAnimPrefab, canvas.transform);
        // The panel slides to y -20 in 0.2 seconds, stays for 2.5 seconds, then slides to y -855
        // in 0.4 seconds and is destroyed.
        winPanel.proivt.DOAnchorPosY(-20f, 0.2f); ;
        Timer.Schedule(2.5f, () =>
        {
            winPanel.proivt.DOAnchorPosY(-855f, 0.4f).OnComplete(() => {
                Destroy(winPanel.gameObject);
            });
        }, this);
    }
    public void OnWin()
    {
        Debug.LogError("OnWin");
        StopWarningAnimation();
        gameState = GameState.GameOver;
        gameMode.BlockClick(true);
        StartPlayWinAnim();
        // The win panel appears at once; the win sound and result dialog follow 1.5 seconds later.
        float waitToShowWinDialog = 1.5f;
        Timer.Schedule(waitToShowWinDialog, () =>
        {
            SoundManager.WinSound();
            DialogUtil.ShowDialogWithContext<NewModeResultDialogContext>("NewModeResultDialog", 
                new NewModeResultDialogContext(levelInfo, true, Reg.isNewModePlayFirstFail));
        }, this);
    }

    /// <summary>
    /// 显示插图
    /// </summary>
    private void ShowOpening()
    {
        // Only level 1 can show the opening. The game pauses only if Opening.Show reports that it
        // showed, and its callback resumes play.
        if (level == 1)
        {
            bool showOpening = Opening.Show(canvas.transform, chapter, level, () =>
            {
                OnResume();
            });
            if (showOpening)
            {
                OnPause();
            }
        }
    }

    #region Hint Button

    void LogHint(NewModeAnswerPosition answerPosition, bool isConsumedCoins)
    {
        if (answerPosition == null)
            return;

        // Example: chapter 2, level 7, answer order 3 with coins gives group L002_007 and content
        // 3_1.
        string contentGroup = string.Format("L{0:000}_{1:000}", chapter, level);
        string content = string.Format("{0}_{1}", answerPosition.Order.ToString(), isConsumedCoins ? "1" : "0");
        PlatformUtils.ReportEvent("hint_click", contentGroup, content);
    }

    #endregion

    private void UpdateCountDown(int leftTime)
    {
        //播放警告声音
        if (!isShowWarning && leftTime <= TIME_LEFT_TO_WARNING_SOUND)
        {
            PlayWarningAnimation(true);
            isShowWarning = true;
        }
        PlayWarningSound(leftTime);
    }

    /// <summary>
    /// 如果挑战模式没有做任何操作，直接回来，则设置一个标志，结算的时候再弹窗
    /// </summary>
    void SetPlayHintVideoOnEnd()
    {
        shouldPlayHintVideoOnEnd = true;
        Instantiate(hintTipPrefab,canvas.transform);
    }

    protected void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackPressed();
        }
    }

    /// <summary>
    /// 捕获系统返回键，如果有Dialog，则优先关闭Dialog.
    /// </summary>
    private void OnBackPressed()
    {
        // An open dialog consumes the back key first; otherwise the game pauses and shows
        // PauseDialog.
        if (Dialog.TryCloseDialog())
        {
            return;
        }
        //游戏自定义处理返回键逻辑

        if (HandleBackEvent())
        {
            return;
        }
    }

    protected bool HandleBackEvent()
    {
        OnPauseClick();
        return true;
    }
}
