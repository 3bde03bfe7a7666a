/*
 * Holds a level's info and an answer prefab for a dialog; both are set once when it is built and
 * are read-only afterward.
 */
using UnityEngine;

public class NewModeAnswerDialogContext : DialogContext
{
    public NewModeAnswerDialogContext(NewModeLevelInfo levelInfo, GameObject answerPrefab)
    {
        LevelInfo = levelInfo;
        AnswerPrefab = answerPrefab;
    }

    public NewModeLevelInfo LevelInfo { get; private set; }

    public GameObject AnswerPrefab { get; private set; }
}
