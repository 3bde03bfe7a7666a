using UnityEngine.UI;

public class CaseInfoDialogContext : DialogContext
{
    public int Chapter { get; set; }

    /// <summary>
    /// Shown as the level starts, with the game paused until it closes.
    /// </summary>
    public bool IsStart { get; set; }

    public float Delay { get; set; }
}

/// <summary>
/// The case file of a chapter: its title and story. Shown at a level start it holds the game
/// paused and resumes it on close.
/// </summary>
public class CaseInfoDialog : Dialog<CaseInfoDialogContext>
{
    public Text titleText;
    public Text descriptionText;

    public static void Show(int chapter, bool isStart, float delay, InHouseAdLargeImg inHouseAdLargeImg)
    {
        var context = new CaseInfoDialogContext
        {
            Chapter = chapter,
            IsStart = isStart,
            Delay = delay
        };
        DialogUtil.ShowDialogWithContext("CaseInfoDialog", context);
    }

    public override void Show()
    {
        Show(null, dialogContext.Delay);
        ChapterInfo chapterInfo = LevelManager.Instance.GetChapter(dialogContext.Chapter);
        titleText.text = chapterInfo.Title;
        descriptionText.text = chapterInfo.Description;
    }

    public override void Close()
    {
        base.Close(() =>
        {
            if (dialogContext.IsStart)
            {
                GameEvents.GameResumeEvent.Invoke();
            }
        });
    }
}
