/*
 * Reports the result of a level upload. ShowResult opens the dialog with a level id, an error
 * message and a retry callback. A non-null ErrorMsg means failure: the message shows with only the
 * retry button. Otherwise the level id shows with the share and play buttons. Each handler closes
 * first and runs its action in the close callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UploadResultDialogContext : DialogContext
{
    public string LevelId { get; set; }
    public string ErrorMsg { get; set; }

    public Action OnRetry { get; set; }
}

public class UploadResultDialog : Dialog<UploadResultDialogContext>
{
    public Button btnPlay;
    public Button btnShare;
    public Button btnRetry;
    public Text txtLevelId;

    public static void ShowResult(string levelId, string error, Action onRetry)
    {
        DialogUtil.ShowDialogWithContext("UploadResultDialog", new UploadResultDialogContext
        {
            LevelId = levelId,
            ErrorMsg = error,
            OnRetry = onRetry
        });
    }

    public override void Show()
    {
        base.Show();
        // Only null counts as success; an empty message still takes the failure layout.
        bool failed = dialogContext.ErrorMsg != null;
        txtLevelId.text = failed ? dialogContext.ErrorMsg : dialogContext.LevelId;
        btnRetry.gameObject.SetActive(failed);
        btnShare.gameObject.SetActive(!failed);
        btnPlay.gameObject.SetActive(!failed);
    }
    

    public void OnShareClick()
    {
        Close(() =>
        {
            PlatformUtils.ShareContent(dialogContext.LevelId);
            SceneNavigator.GotoBattleMain();
        });
    }

    public void OnCloseClick()
    {
        Close(() =>
        {
            SceneNavigator.GotoBattleMain();
        });
    }

    public void OnRetryClick()
    {
        Close(() =>
        {
            // Called with no null check, so a failure result needs a retry action.
            dialogContext.OnRetry();
        });
    }
}
