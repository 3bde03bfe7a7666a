using UnityEngine;

/// <summary>
/// One choice of a hidden level's picture: where it sits in the picture and whether it was found.
/// </summary>
public class NewModePictureAnswer
{
    public NewModePictureAnswer(RectTransform choice)
    {
        Position = choice.anchoredPosition;
        Matched = false;
    }

    public Vector2 Position { get; private set; }
    public bool Matched { get; set; }
}
