/*
 * Confirms leaving a level at the cost of a heart. Confirming spends the heart and goes to the
 * home scene or level list, as set by the context. Cancel and close log their choice and resume
 * the game.
 */
using UnityEngine;

public class QuitGameDialog : Dialog<QuitGameDialogContext>
{
    public void OnQuitGameClick()
    {
        // The heart is spent before navigation, whichever target is chosen.
        WalletManager.Instance.ConsumeHeart();

        // Only GoToList leads to the level list; any other target goes home.
        if (dialogContext.TargetAction == QuitGameTargetType.GoToList)
        {
            SceneNavigator.GotoLevelList();
        }
        else
        {
            SceneNavigator.GoHome();
        }
        FirebaseAnalyticsUtil.recordUserBehavior("Lose_live_quit");
    }

    public void OnCancleClicked()
    {
        FirebaseAnalyticsUtil.recordUserBehavior("Lose_live_cancel");
        Close();
    }

    public void OnCloseClicked()
    {
        FirebaseAnalyticsUtil.recordUserBehavior("Lose_live_close");
        Close();
    }

    public override void Close()
    {
        // Both the cancel and close buttons end up here, so the paused game resumes.
        base.Close(() => { GameEvents.GameResumeEvent.Invoke(); });
    }
}

public class QuitGameDialogContext : DialogContext
{
    public QuitGameTargetType TargetAction { get; set; }
}
