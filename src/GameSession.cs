/*
 * Wraps one level for play, creating one answer for each difference item in the picture prefab,
 * placed at that item's anchored position.
 */
using System;
using UnityEngine;

public class GameSession
{
    public GameSession(GameLevel level)
    {
        RawLevel = level;
        Answers = Array.ConvertAll(level.PicturePrefab.diffItems,
            x => new PictureAnswer(x.GetComponent<RectTransform>().anchoredPosition));
    }

    public GameLevel RawLevel { get; private set; }

    public PictureAnswer[] Answers { get; private set; }
}
