using System.Collections;
using System.Collections.Generic;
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
        StartCoroutine(LoadSprite(url));
    }

    private IEnumerator LoadSprite(string url)
    {
        LevelResConfig config = new LevelResConfig { Pictures = new List<string> { url } };
        bool done = false;
        bool failed = false;
        LoadAssetManager.Instance.RequestPicAsset(config, this, 0, () => done = true, () => failed = true);
        // The manager reports a download before it stores the texture, so the texture is read
        // from the next frame on.
        while (!done && !failed)
        {
            yield return null;
        }
        yield return null;
        // A later call for another URL wins over this one.
        Texture2D texture = config.Textures[0] as Texture2D;
        if (!failed && texture != null && url == this.url)
        {
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
