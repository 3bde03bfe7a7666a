/*
 * Collects free-text feedback and an optional name for a level and hands them to
 * FeedbackUtils.Feedback. The name is kept in CPlayerPrefs so the next Show can refill it. Closing
 * always raises GameResumeEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedbackDialog : Dialog<FeedbackDialogContext>
{
    public InputField wordInputField;
    public InputField nameInputField;

    public override void Show()
    {
        base.Show();
        // Refills the name field only when a non-empty name was saved earlier.
        string name = CPlayerPrefs.GetString(FEEDBACK_INPUT_CACHE, null);
        if (!string.IsNullOrEmpty(name))
        {
            nameInputField.text = name;
        }
    }

    const string FEEDBACK_INPUT_CACHE = "feedback_input_name";
    public void OnSubmitClicked()
    {
        string feedbackText = wordInputField.text;
        string name = nameInputField.text;

        if (IsInvalid(name))
        {
            // An empty name is saved as empty, which clears any earlier cached name.
            name = string.Empty;
        }

        CPlayerPrefs.SetString(FEEDBACK_INPUT_CACHE, name);
        CPlayerPrefs.Save();

        // Empty feedback text is not sent, but the dialog still closes and thanks the player.
        if (!IsInvalid(feedbackText))
        {
            FeedbackUtils.Feedback(dialogContext.LevelId, name, feedbackText);
        }

        Close();
        TipController.instance.ShowTip("Thank you for your feedback!");
    }

    private bool IsInvalid(string text)
    {
        return string.IsNullOrEmpty(text);
    }

    public void OnCloseClick()
    {
        Close();
    }

    public override void Close()
    {
        // Every close raises GameResumeEvent once the base close finishes, including closes that
        // come from submit.
        base.Close(()=> { GameEvents.GameResumeEvent.Invoke(); });
    }
}

public class FeedbackDialogContext : DialogContext
{
    public FeedbackDialogContext(string levelId)
    {
        LevelId = levelId;
    }

    public string LevelId { get; set; }
}
