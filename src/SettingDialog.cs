/*
 * Settings panel. Start binds the buttons, reads the saved quiet flags, syncs the on/off images
 * and music playback, and hides the feedback and share buttons. Each toggle flips the in-memory
 * state, saves its inverse as the quiet flag, refreshes the visuals, plays a click and logs the
 * new state. Close logs an analytics tag after the base close.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingDialog : Dialog
{
    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnSound;
    [SerializeField] private Button btnMusic;
    [SerializeField] private Button btnFeedBack;
    [SerializeField] private Button btnRateUs;
    [SerializeField] private Button btnShare;

    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject musicOn;
    public GameObject musicOff;

    bool isQuietBGM;
    bool isSoundOn;
    bool isMusicOn;




    void Start()
    {
        btnClose.onClick.AddListener(Close);
        btnSound.onClick.AddListener(ToggleSound);
        btnMusic.onClick.AddListener(ToggleMusic);
        btnFeedBack.onClick.AddListener(ClickFeedBack);
        btnRateUs.onClick.AddListener(ClickRateUs);
        btnShare.onClick.AddListener(ClickShare);

        // The saved keys record quiet, so they are negated to get the on state.
        isSoundOn = !CPlayerPrefs.GetBool("is_quiet_sound");
        isMusicOn = !CPlayerPrefs.GetBool("is_quiet_music");

        SetSoundByState();
        SetMusicByState();

        btnFeedBack.gameObject.SetActive(false);
        btnShare.gameObject.SetActive(false);
    }

    void ToggleSound()
    {
        isSoundOn = !isSoundOn;
        CPlayerPrefs.SetBool("is_quiet_sound", !isSoundOn);
        // Sound pushes the new state to SoundManager.isQuiet. Music has no such flag and is
        // started or stopped in SetMusicByState instead.
        SoundManager.isQuiet = !isSoundOn;
        SetSoundByState();
        SoundManager.ClickSound();

        FirebaseAnalyticsUtil.recordUserBehavior("Setting_sound" + (isSoundOn ? "_on" : "_off"));
    }

    void ToggleMusic()
    {
        isMusicOn = !isMusicOn;
        CPlayerPrefs.SetBool("is_quiet_music", !isMusicOn);

        SetMusicByState();

        SoundManager.ClickSound();

        FirebaseAnalyticsUtil.recordUserBehavior("Setting_music" + (isMusicOn ? "_on" : "_off"));
    }

    void SetSoundByState()
    {
        soundOn.gameObject.SetActive(isSoundOn);
        soundOff.gameObject.SetActive(!isSoundOn);
    }

    void SetMusicByState()
    {
        musicOn.gameObject.SetActive(isMusicOn);
        musicOff.gameObject.SetActive(!isMusicOn);

        // Starts or stops the home and level tracks together. Start also calls this, so opening
        // the dialog with music on calls both play methods.
        if (isMusicOn)
        {
            SoundManager.PlayHomeMusic();
            SoundManager.PlayLevelMusic();
        }
        else
        {
            SoundManager.StopHomeMusic();
            SoundManager.StopLevelMusic();
        }
    }

    void ClickFeedBack()
    {
        SoundManager.ClickSound();
        PlatformUtils.ContactUs();
        FirebaseAnalyticsUtil.recordUserBehavior("Setting_feedback");
    }

    void ClickRateUs()
    {
        // Opens the store page built from this app's identifier, with no click sound or analytics,
        // unlike the other buttons.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    void ClickShare()
    {
        SoundManager.ClickSound();

        PlatformUtils.ShareApp();

        FirebaseAnalyticsUtil.recordUserBehavior("Setting_share");
    }

    public override void Close()
    {
        base.Close();
        FirebaseAnalyticsUtil.recordUserBehavior("Setting_close");
    }
}
