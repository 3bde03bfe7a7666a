/*
 * Asks whether the player liked a level. Like sends the vote, closes and thanks the player.
 * Dislike sends the vote and then opens FeedbackDialog for details.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreferDialog : Dialog<PreferDialogContext>
{
    public void OnLikeClick()
    {
        FeedbackUtils.Like(dialogContext.LevelId);
        Close();
        TipController.instance.ShowTip("Thank you for your feedback!");
    }

    public void OnDislikeClick()
    {
        FeedbackUtils.Dislike(dialogContext.LevelId);
        // Uses the callback overload so this close skips GameResumeEvent; FeedbackDialog's own
        // close raises it instead.
        Close(() =>
        {
            DialogUtil.ShowDialogWithContext(nameof(FeedbackDialog), new FeedbackDialogContext(dialogContext.LevelId));
        });
    }

    public void OnCloseClick()
    {
        Close();
    }

    public override void Close()
    {
        // Like and the close button both resume the game through this override.
        base.Close(() => { GameEvents.GameResumeEvent.Invoke(); });
    }
}

public class PreferDialogContext : DialogContext
{
    public PreferDialogContext(string levelId)
    {
        LevelId = levelId;
    }

    public string LevelId { get; set; }
}
