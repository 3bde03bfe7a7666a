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
        StartCoroutine(LoadTexture(url, this, () => this.url, loaded => texture = loaded));
    }

    /// <summary>
    /// Downloads the URL's picture and hands it to show, unless it failed or the owner has been given
    /// another URL meanwhile (a cell reused for another level keeps only the latest URL's picture).
    /// </summary>
    public static IEnumerator LoadTexture(string url, MonoBehaviour owner, System.Func<string> latestUrl, System.Action<Texture> show)
    {
        LevelResConfig config = new LevelResConfig { Pictures = new List<string> { url } };
        bool done = false;
        bool failed = false;
        LoadAssetManager.Instance.RequestPicAsset(config, owner, 0, () => done = true, () => failed = true);
        // The manager reports a download before it stores the texture, so the texture is read
        // from the next frame on.
        while (!done && !failed)
        {
            yield return null;
        }
        yield return null;
        if (!failed && config.Textures[0] != null && url == latestUrl())
        {
            show(config.Textures[0]);
        }
    }
}
