/*
 * Runs a timed picture game screen. Start subscribes to GameEvents and sets gameState to Ready
 * once the page transition ends. Win, fail, pause, resume and relive move gameState between Ready,
 * Pause and GameOver, and tell bottomBar and gameArea to pause, resume, block clicks or hide
 * hints. A hint click is paid for by a free hint or a loaded rewarded ad before gameArea reveals
 * an answer. Overrides of RegisteredEvents and CancellationEvents must call the base, so that
 * listeners added in Start are removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseGameController : BaseController
{
    /// <summary>
    /// Seconds, counted down with Time.deltaTime, before the hint button animation plays; each hint
    /// click resets it.
    /// </summary>
    private const float TIME_WAIT_SHOW_HINT_BTN_ANIM = 10;

    [SerializeField]
    protected PhotoGameArea gameArea;

    [SerializeField]
    protected BottomBar bottomBar;

    [SerializeField]
    protected HintButton hintButton;

    [SerializeField]
    protected Text titleText;

    [SerializeField]
    private Canvas canvas;

    [SerializeField]
    private GameObject reduceTimerPrefab;

    [SerializeField]
    private GameObject hintTipPrefab;

    protected int wrongCount;

    protected float TIME_TOTAL;

    protected float TIME_DECREASE_ON_WRONG;

    protected GameState gameState;

    protected bool zoomOutOnCorrect;
    private bool isRewarded;

    /// <summary>
    /// Set to true once a free hint or a loaded ad has paid for a hint; every later hint click in
    /// this screen then shows a hint at no further cost.
    /// </summary>
    private bool immediateHint;

    private int watchHintAdCount;

    private bool isHintOnGoing;

    protected bool shouldPlayHintVideoOnEnd;

    private float waitToShowHintBtnAnim = TIME_WAIT_SHOW_HINT_BTN_ANIM;

    protected virtual void Start()
    {
        TIME_TOTAL = ConfigController.GetLevelTime();
        TIME_DECREASE_ON_WRONG = UserStrategy.GetPunishTime();

        if (!CPlayerPrefs.GetBool("is_quiet_music", false))
        {
            SoundManager.PlayLevelMusic();
        }

        SetupBottomBar();
        RegisteredEvents();

        // OnHintClick does nothing until this scheduled callback sets gameState to Ready.
        Timer.Schedule(TransitionHelper.PageTransitionDuration, () =>
            gameState = GameState.Ready, this);
        PreLoadAds();
    }

    protected virtual void OnDestroy()
    {
        CancellationEvents();
    }

    protected virtual void RegisteredEvents()
    {
        GameEvents.GameWinEvent.AddListener(OnWin);
        GameEvents.GameResumeEvent.AddListener(OnResume);
        GameEvents.ClickWrongEvent.AddListener(OnWrongEvent);
        GameEvents.ClickMatchedEvent.AddListener(OnMatchedEvent);
    }

    protected virtual void CancellationEvents()
    {
        GameEvents.GameWinEvent.RemoveListener(OnWin);
        GameEvents.GameResumeEvent.RemoveListener(OnResume);
        GameEvents.ClickWrongEvent.RemoveListener(OnWrongEvent);
        GameEvents.ClickMatchedEvent.RemoveListener(OnMatchedEvent);
    }


    /// <summary>
    /// The back key opens the pause dialog; returning true marks the back press as handled.
    /// </summary>
    protected override bool HandleBackEvent()
    {
        OnPauseClick();
        return true;
    }

    private void PreLoadAds()
    {
        if (!AppRewardAd.OnlineHint.IsLoaded())
        {
            AppRewardAd.OnlineHint.LoadAd();
        }
    }

    protected virtual void SetupBottomBar()
    {
        bottomBar.OnTimeoutAction = OnTimeout;
    }

    /// <summary>
    /// ShowHint sets zoomOutOnCorrect, so the first correct click after a hint resets the picture
    /// zoom once.
    /// </summary>
    protected virtual void OnMatchedEvent(int answerOrder)
    {
        SoundManager.RightSound();
        if (zoomOutOnCorrect)
        {
            zoomOutOnCorrect = false;
            gameArea.ResetPictureZoom();
        }
    }

    protected void Vibrate()
    {
        Handheld.Vibrate();
    }

    /// <summary>
    /// The checks run in this order. When the state is not Ready the click is ignored; while a hint
    /// is still flying it only plays a click sound. A hint already paid for repeats at no cost.
    /// Otherwise a free hint is used if one is left, and only after that is a loaded rewarded ad
    /// required; when no ad is ready the player sees a toast and a reload is requested.
    /// </summary>
    public void OnHintClick()
    {
        if (gameState != GameState.Ready)
            return;
        hintButton.StopAnim();
        ResetTimingForHintButtonAnim();
        if (isHintOnGoing)
        {
            SoundManager.ClickSound();
            return;
        }
        if (immediateHint)
        {
            ShowHint(true);
            return;
        }

        if (UserStrategy.GetFreeHint() > 0)
        {
            immediateHint = true;
            UserStrategy.ConsumeFreeHint();
            ShowHint(true);
            return;
        }

        if (!AppRewardAd.OnlineHint.IsLoadedWhenShow())
        {
            SoundManager.ClickSound();
            PlatformUtils.ShowToast("Ads is not available, try again later.");
            AppRewardAd.OnlineHint.LoadAd();
            return;
        }
        immediateHint = true;
        ShowHint(true);
        // The hint is shown before any ad plays; playing the video is left to whatever reads
        // shouldPlayHintVideoOnEnd.
        SetPlayHintVideoOnEnd();
    }

    protected virtual void OnPauseClick()
    {
        var dialogName = "PauseDialog";
        var ctx = new PauseDialogContext
        {
            ConsumesHeartIfQuit = false
        };
        DialogUtil.ShowDialogWithContext<PauseDialogContext>(dialogName, ctx);
        
        OnPause();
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

    public void OnRelive()
    {
        gameState = GameState.Ready;
        bottomBar.Reset();
        gameArea.BlockClick(false);
    }

    public void OnTimeout()
    {
        OnFail();
    }

    protected virtual void OnWin()
    {
        gameState = GameState.GameOver;
        gameArea.BlockClick(true);
        bottomBar.OnWin();
        gameArea.HideHint();
    }

    /// <summary>
    /// The GameOver guard makes a second failure, or a timeout after OnWin, do nothing, so
    /// OnFailLogic runs once until gameState leaves GameOver.
    /// </summary>
    protected virtual void OnFail()
    {
        if (gameState != GameState.GameOver)
        {
            gameState = GameState.GameOver;
            gameArea.BlockClick(true);
            gameArea.HideHint();
            bottomBar.OnFail();
            OnFailLogic();
        }
    }

    protected virtual void OnFailLogic()
    {
    }


    protected virtual void OnWrongEvent()
    {
        // This is float division: with a total of 120 and a penalty of 30 the limit is 4. The
        // reduction prefab then appears for wrongCount 0 to 3, and later wrong clicks only play
        // the sound, vibrate and notify bottomBar.
        if (wrongCount < TIME_TOTAL / TIME_DECREASE_ON_WRONG)
        {
            Instantiate(reduceTimerPrefab, canvas.transform);
        }
        wrongCount++;
        SoundManager.WrongSound();
        bottomBar.Wrong();
        Vibrate();
    }

    private void ShowHint(bool consumedCoins)
    {
        SoundManager.HintSound();
        isHintOnGoing = true;
        gameArea.HideHint();
        var answerPosition = gameArea.ShowHint();
        if (answerPosition != null)
        {
            zoomOutOnCorrect = true;

            // The float animation's callback clears isHintOnGoing, which blocks new hint clicks
            // until the animation finishes.
            FloatHint.Show(canvas, hintButton.transform.position, answerPosition, () =>
            {
                isHintOnGoing = false;
            });
        }
    }

    private void SetPlayHintVideoOnEnd()
    {
        shouldPlayHintVideoOnEnd = true;
        Instantiate(hintTipPrefab, canvas.transform);
    }

    private void TimingForHintButtonAnim()
    {
        // Counts down on each call; once it reaches zero, every further call plays the button
        // animation.
        if (waitToShowHintBtnAnim > 0)
            waitToShowHintBtnAnim -= Time.deltaTime;
        else
            hintButton.PlayAnim();
    }

    private void ResetTimingForHintButtonAnim()
    {
        waitToShowHintBtnAnim = TIME_WAIT_SHOW_HINT_BTN_ANIM;
    }
}
