/*
 * The in-level pause menu toggles sound and music, saving each state in CPlayerPrefs, and can
 * continue, quit or open feedback. Closing raises GameResumeEvent unless a navigation button
 * cleared resumeTimer first. Quitting goes straight to the target scene when hearts are infinite
 * or the context says quitting costs nothing; otherwise it hands off to QuitGameDialog. Feedback
 * closes through the callback overload, so this close does not resume; resuming is left to the
 * later PreferDialog or FeedbackDialog close.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PauseDialog : Dialog<PauseDialogContext>
{
    [SerializeField]
    private Button btnSound;
    [SerializeField]
    private Button btnMusic;
    [SerializeField]
    private Button btnContinue;
    [SerializeField]
    private Button btnHome;
    [SerializeField]
    private Button btnLevelList;
    [SerializeField]
    private Button btnFeedback;

    [SerializeField]
    private Sprite btnMusicCloseSprite;
    [SerializeField]
    private Sprite btnMusicSprite;
    [SerializeField]
    private Sprite btnSoundCloseSprite;
    [SerializeField]
    private Sprite btnSoundSprite;

    /// <summary>
    /// Tracks the music state in memory, while sound reads its state back from CPlayerPrefs on each
    /// toggle.
    /// </summary>
    private bool isQuietBGM = false;

    /// <summary>
    /// Cleared by the home and level-list buttons so that their Close does not resume the game they
    /// are leaving.
    /// </summary>
    private bool resumeTimer = true;

    void Start()
    {
        btnSound.onClick.AddListener(ChangeSound);
        btnMusic.onClick.AddListener(ChangeMusic);
        btnContinue.onClick.AddListener(ClickContinue);
        btnHome.onClick.AddListener(GoHomeScene);
        btnLevelList.onClick.AddListener(GoLevelListScene);
        btnFeedback.onClick.AddListener(GoFeedback);

        SetSoundAndMusicFirstTime();
    }

    void SetSoundAndMusicFirstTime()
    {
        // An unset key reads as false, is then written as false explicitly, and the "on" sprite is
        // shown.
        if (!CPlayerPrefs.GetBool("is_quiet_sound", false))
        {
            SoundManager.isQuiet = false;
            CPlayerPrefs.SetBool("is_quiet_sound", false);
            CustomUtil.SetButtonImg(btnSound, btnSoundSprite);
        }
        else
        {
            SoundManager.isQuiet = CPlayerPrefs.GetBool("is_quiet_sound", false);
            CustomUtil.SetButtonImg(btnSound, btnSoundCloseSprite);
        }

        if (!CPlayerPrefs.GetBool("is_quiet_music", false))
        {
            isQuietBGM = false;
            CPlayerPrefs.SetBool("is_quiet_music", false);
            CustomUtil.SetButtonImg(btnMusic, btnMusicSprite);
        }
        else
        {
            isQuietBGM = CPlayerPrefs.GetBool("is_quiet_music", false);
            CustomUtil.SetButtonImg(btnMusic, btnMusicCloseSprite);
        }
    }

    private void ChangeSound()
    {
        if (CPlayerPrefs.GetBool("is_quiet_sound", false))
        {
            SoundManager.isQuiet = false;
            CPlayerPrefs.SetBool("is_quiet_sound", false);
            CustomUtil.SetButtonImg(btnSound, btnSoundSprite);
            FirebaseAnalyticsUtil.recordUserBehavior("Pause_sound_on");
        }
        else
        {
            // The click plays before muting so the "off" press is still heard. The "on" branch
            // plays no click.
            SoundManager.ClickSound();
            SoundManager.isQuiet = true;
            CPlayerPrefs.SetBool("is_quiet_sound", true);
            CustomUtil.SetButtonImg(btnSound, btnSoundCloseSprite);
            FirebaseAnalyticsUtil.recordUserBehavior("Pause_sound_off");
        }
    }

    private void ChangeMusic()
    {
        SoundManager.ClickSound();
        if (isQuietBGM)
        {
            // Unmuting restarts only level music. Muting stops both home and level music.
            SoundManager.PlayLevelMusic();
            isQuietBGM = false;
            CPlayerPrefs.SetBool("is_quiet_music", false);
            CustomUtil.SetButtonImg(btnMusic, btnMusicSprite);
            FirebaseAnalyticsUtil.recordUserBehavior("Pause_music_on");
        }
        else
        {
            SoundManager.StopHomeMusic();
            SoundManager.StopLevelMusic();
            isQuietBGM = true;
            CPlayerPrefs.SetBool("is_quiet_music", true);
            CustomUtil.SetButtonImg(btnMusic, btnMusicCloseSprite);
            FirebaseAnalyticsUtil.recordUserBehavior("Pause_music_off");
        }
    }

    private void ClickContinue()
    {
        Close();
        SoundManager.ClickSound();
        FirebaseAnalyticsUtil.recordUserBehavior("Pause_play");
    }

    public void OnCcClicked()
    {
        LevelInfo info = LevelManager.Instance.GetCurrentLevelInfo();
        // The author's link opens only when the level has an author.
        if (info.Author != null)
            Application.OpenURL(info.Author.CCUrl);
    }

    public void OnUrlClicked()
    {
        LevelInfo info = LevelManager.Instance.GetCurrentLevelInfo();
        if (info.Author != null)
            Application.OpenURL(info.Author.Url);
    }

    public override void Close()
    {
        base.Close(() => { if(resumeTimer) GameEvents.GameResumeEvent.Invoke(); });
    }

    private void GoHomeScene()
    {
        SoundManager.ClickSound();
        // Must be cleared before Close, because the close callback reads it.
        resumeTimer =false;
        Close();
        // For example, with 3 finite hearts and ConsumesHeartIfQuit true, the quit-confirmation
        // dialog opens instead of going home.
        if (WalletManager.Instance.IsHeartsInfinite() || !dialogContext.ConsumesHeartIfQuit)
        {
            SceneNavigator.GoHome();
        }
        else
        {
            //quit dialog
            DialogUtil.ShowDialogWithContext(nameof(QuitGameDialog), new QuitGameDialogContext { TargetAction = QuitGameTargetType.GoHome });
        }
        FirebaseAnalyticsUtil.recordUserBehavior("Pause_home");
    }

    private void GoLevelListScene()
    {
        SoundManager.ClickSound();
        resumeTimer = false;
        Close();
        // Battle mode always returns to the battle main scene and skips the heart rule.
        if (dialogContext.GameMode == GameMode.Battle)
        {
            SceneNavigator.GotoBattleMain();
        }
        else
        {
            if (WalletManager.Instance.IsHeartsInfinite() || !dialogContext.ConsumesHeartIfQuit)
            {
                SceneNavigator.GotoLevelList();
            }
            else
            {
                //quit dialog
                DialogUtil.ShowDialogWithContext(nameof(QuitGameDialog), new QuitGameDialogContext { TargetAction = QuitGameTargetType.GoToList });
            }
        }

        FirebaseAnalyticsUtil.recordUserBehavior("Pause_list");
    }

    private void GoFeedback()
    {
        // Calls the inherited Close(Action), not this class's override, so no resume event fires
        // here.
        Close(() => {
            int level = LevelManager.Instance.CurrentLevel;
            var chapterInfo = LevelManager.Instance.GetCurrentChapter();
            var levelInfo = LevelManager.Instance.GetLevelInfo(chapterInfo, level);
            // An empty context LevelId falls back to the current level's Id. For example, a level
            // whose Id is 12 with no context id gives "12".
            string levelId = string.IsNullOrEmpty(dialogContext.LevelId) ? levelInfo.Id.ToString() : dialogContext.LevelId;
            DialogUtil.ShowDialogWithContext(nameof(PreferDialog), new PreferDialogContext(levelId));
            PlatformUtils.ReportEvent("game", "feedBack", LogEvent.CLICK);
        });
    }
    
    public void OnClosedClicked()
    {
        Close();
        FirebaseAnalyticsUtil.recordUserBehavior("Pause_close");
    }

    private void OnDestroy()
    {
        btnSound.onClick.RemoveListener(ChangeSound);
        btnMusic.onClick.RemoveListener(ChangeMusic);
        btnContinue.onClick.RemoveListener(ClickContinue);
        btnHome.onClick.RemoveListener(GoHomeScene);
        btnLevelList.onClick.RemoveListener(GoLevelListScene);
        btnFeedback.onClick.RemoveListener(GoFeedback);
    }
}

/// <summary>
/// LevelId overrides the id sent with feedback. ConsumesHeartIfQuit chooses between quitting at
/// once and asking first.
/// </summary>
public class PauseDialogContext : DialogContext
{
    public PauseDialogContext()
    {

    }

    public string LevelId { get; set; }

    public bool ConsumesHeartIfQuit { get; set; }

    public GameMode GameMode { get; set; }
}
