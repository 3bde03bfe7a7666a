using System.Linq;
using UnityEngine;

/// <summary>
/// A hidden level's picture in find mode: every choice is a spot to find, a tap on one marks it,
/// a tap beside them is a miss, and finding them all wins.
/// </summary>
public class PictureFindArea : NewModePictureArea
{
    public void SetAnswers(int levelId, NewModePictureAnswer[] answers)
    {
        this.answers = answers;
    }

    protected override void OnPictureClick(Vector2 point)
    {
        int index = FindChoice(point);
        if (index < 0)
        {
            ShowWrong(point);
            GameEvents.ClickWrongEvent.Invoke();
            return;
        }
        if (answers[index].Matched)
        {
            return;
        }
        answers[index].Matched = true;
        ShowCorrect(index);
        GameEvents.ClickMatchedEvent.Invoke(index + 1);
        if (answers.All(x => x.Matched))
        {
            blocksClick = true;
            GameEvents.GameWinEvent.Invoke();
        }
    }
}
