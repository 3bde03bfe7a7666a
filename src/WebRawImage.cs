using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A raw image whose texture is a picture downloaded from a URL through LoadAssetManager, which
/// keeps each URL's picture once downloaded.
/// </summary>
public class WebRawImage : RawImage
{
    private string url;

    public void SetWebSprite(string url)
    {
        this.url = url;
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        StartCoroutine(LoadTexture(url));
    }

    private IEnumerator LoadTexture(string url)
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
        // A cell reused for another level keeps only the latest URL's picture.
        if (!failed && config.Textures[0] != null && url == this.url)
        {
            texture = config.Textures[0];
        }
    }
}
