/*
 * Runs a selection round. A new session builds the level's selection area with correct and wrong
 * markers, and Start then either introduces each option or simply unblocks input. Options appear
 * one at a time with their text faded in. After the last one, the area closes them all, unblocks
 * input and restores the question.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameSelectionMode : GameBaseMode {

    public GameObject wrongPrefab;
    public GameObject correctPrefab;
    public Text description;
    private SelectionModeGameArea selectionModeGameArea;
    private bool isIntroFinish = false;

    public override void StartNewGameSession(NewModeGameSession session)
    {
        base.StartNewGameSession(session);
        selectionModeGameArea = Instantiate(session.RawLevel.PicturePrefab, transform) as SelectionModeGameArea;
        selectionModeGameArea.SetAnswer(session.RawLevel.LevelInfo.Answer);
        selectionModeGameArea.SetPrefabs(correctPrefab, wrongPrefab);
        description.text = session.RawLevel.LevelInfo.Question;
    }

    // Use this for initialization
    public override void StartGame()
    {
    }

    void Start()
    { 
        // GameSession must already be assigned when Start runs, since its level info is read here.
        if (GameSession.RawLevel.LevelInfo.Options != null && GameSession.RawLevel.LevelInfo.Options.Length > 0)
        {
            Timer.Schedule(2, delegate ()
            {
                IntroOptions(0);
            }, this);
        }
        else
        {
            Timer.Schedule(0.2f, delegate ()
            {
                selectionModeGameArea.SetBlock(false);
            }, this);
        }
    }


    void IntroOptions(int index)
    {
        // Past the last option, input is unblocked only once the area's close callback runs.
        if(index >= GameSession.RawLevel.LevelInfo.Options.Length)
        {
            isIntroFinish = true;
            selectionModeGameArea.CloseAll(() =>
            {
                selectionModeGameArea.SetBlock(false);
                SetDescription(GameSession.RawLevel.LevelInfo.Question);
            });
            return;
        }

        var option = GameSession.RawLevel.LevelInfo.Options[index];
        SetDescription(option);

        selectionModeGameArea.IntroOption(index, () => 
        {
            // Each option stays 3s after its intro animation ends before the next begins.
            Timer.Schedule(3, delegate ()
            {
                IntroOptions(index + 1);
            }, this);
        });
       


    }

    void SetDescription(string option)
    {
        Sequence seq = DOTween.Sequence();
        // Text is swapped while fully faded out, 0.5s in, then faded back in over 1s.
        seq.Append(description.DOFade(0, 0.5f))
            .AppendCallback(delegate
                {
                    description.text = option;
                })
            .Append(description.DOFade(1, 1));
    }


}
