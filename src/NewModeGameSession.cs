/*
 * Holds a loaded level and one NewModePictureAnswer per choice on its picture prefab; Answers
 * stays null when the prefab has no choices.
 */
using System;
using UnityEngine;

public class NewModeGameSession
{
    public NewModeGameLevel RawLevel { get; private set; }

    //图片题
    public NewModePictureAnswer[] Answers { get; private set; }
    public NewModeGameSession(NewModeGameLevel level)
    {
        this.RawLevel = level;

        if (level.PicturePrefab.choices != null)
        Answers = System.Array.ConvertAll(level.PicturePrefab.choices, x => new NewModePictureAnswer(x));
    }
}
