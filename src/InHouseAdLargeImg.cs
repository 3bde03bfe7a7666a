using UnityEngine;

/// <summary>
/// The large picture of the game's own ad, loaded ahead of the win page.
/// </summary>
public class InHouseAdLargeImg
{
    public Texture2D Texture { get; private set; }

    public void preload()
    {
        Texture = Resources.Load<Texture2D>("InHouseAd/large");
    }

    public bool IsLoaded()
    {
        return Texture != null;
    }
}
