using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An image whose sprite is a picture downloaded from a URL through LoadAssetManager, which keeps
/// each URL's picture once downloaded.
/// </summary>
public class WebImage : Image
{
    private string url;

    public void SetWebSprite(string url)
    {
        this.url = url;
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        StartCoroutine(WebRawImage.LoadTexture(url, this, () => this.url, loaded =>
        {
            Texture2D texture = loaded as Texture2D;
            if (texture != null)
            {
                sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
        }));
    }
}
