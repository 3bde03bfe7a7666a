/*
 * Shows a reminder for a new level mode, with the level's question text and picture under a mask
 * that fades and shrinks into place. Cancel records the level, goes to the chapter list and
 * closes. Play goes to the hidden level and closes. Each path logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NewModeReminderDialogContext : DialogContext
{
    public NewModeLevelInfo LevelInfo { get; private set; }

    public NewModeReminderDialogContext(NewModeLevelInfo levelInfo) : base()
    {
        LevelInfo = levelInfo;
    }
}

public class NewModeReminderDialog : Dialog<NewModeReminderDialogContext>
{
    public Text titleText;
    public RawImage rawImage;
    public Image hiddenLevelMask;

    private Sequence tweener;

    public override void Show()
    {
        base.Show();
        titleText.text = dialogContext.LevelInfo.Question;
        rawImage.texture = MonoSingleton<StoryAssetsManager>.Instance.GetQuestionPicture(dialogContext.LevelInfo.Id);
        ShowMaskAnim();
        FirebaseAnalyticsUtil.recordUserBehavior("Fd4_level_reminder_show");
    }
    void ShowMaskAnim(){
        UnityUtil.SetAlpha(hiddenLevelMask, 0f);
        // A zero-length DOScale sets the scale to 3 at once.
        hiddenLevelMask.rectTransform.DOScale(3f, 0f);
        hiddenLevelMask.gameObject.SetActive(true);

        tweener = DOTween.Sequence();
        tweener.AppendInterval(1f);
        // From 0.3 s to 1.3 s, the mask fades in and shrinks from 3 to 1. This runs past the 1 s
        // interval, so the sequence lasts 1.3 s.
        tweener.Insert(0.3f, hiddenLevelMask.DOFade(1f,1f)); 
        // Insert returns the sequence, so the InCirc ease is set on the whole sequence.
        tweener.Insert(0.3f, hiddenLevelMask.rectTransform.DOScale(1f,1f)).SetEase(Ease.InCirc);
        // The sequence runs on unscaled time, so it still plays when Time.timeScale is 0.
        tweener.SetUpdate(true);
        
    }

    protected override float GetBackgroundAlpha()
    {
        return 0.6f;
    }

    public void OnCancleClicked()
    {
        LevelManager.Instance.RecordNewModeLevel();
        SceneNavigator.GotoChapterList(true);
        Close();
        FirebaseAnalyticsUtil.recordUserBehavior("Fd4_level_reminder_close");
    }

    public void OnPlayClicked()
    {
        SceneNavigator.GotoHiddenLevel();
        Close();
        FirebaseAnalyticsUtil.recordUserBehavior("Fd4_level_reminder_play");
    }
}
