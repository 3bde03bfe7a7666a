/*
 * Loads pictures into a level config and onto RawImages. RequestPicAsset first looks up the
 * picture URL in an in-memory texture cache. Only on a miss does it start a download coroutine on
 * the caller's MonoBehaviour. Each downloaded texture is written into the config and cached by
 * URL. LoadPicAsset loads a local file through NativeCamera onto a RawImage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


/// <summary>
/// 图片下载管理类
/// </summary>
public class LoadAssetManager : Singleton<LoadAssetManager>
{
    Color[] colors;
    int colorIndex;

    /// <summary>
    /// Keyed by picture URL, and no method here removes entries, so every downloaded texture stays
    /// referenced for the manager's lifetime.
    /// </summary>
    Dictionary<string, Texture> picAssetDictionary = new Dictionary<string, Texture>();

    public LoadAssetManager()
    {
        colors = new Color[] {
            Color.red,Color.yellow,Color.green,Color.cyan,Color.blue,Color.magenta
        };
    }

    /// <summary>
    /// 加载远程图片并存储
    /// </summary>
    /// <param name="config">Config.</param>
    /// <param name="mono">Mono.</param>
    /// <param name="index">Index.</param>
    /// <param name="onCompleted">On completed.</param>
    /// <param name="onError">On error.</param>
    public void RequestPicAsset(LevelResConfig config, MonoBehaviour mono, int index, Action onCompleted = null, Action onError = null)
    {
        if (picAssetDictionary.TryGetValue(config.Pictures[index], out Texture texture))
        {
            // The slot wraps by the number of textures; with two slots, picture index 3 goes to
            // slot 1.
            config.Textures[index % config.Textures.Length] = texture;
            if (null != onCompleted)
            {
                onCompleted();
            }
            return;
        }

        // The coroutine runs on mono, so it stops if that object is destroyed or its GameObject is
        // deactivated.
        mono.StartCoroutine(RequestPicture(config, index, onCompleted, onError));
    }



    IEnumerator RequestPicture(LevelResConfig config, int index, Action onCompleted = null, Action onError = null)
    {
        string path = config.Pictures[index];
        UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(path);
        yield return uwr.SendWebRequest();

        // On failure nothing is written to the config or the cache, and only onError runs.
        if (uwr.isNetworkError || uwr.isHttpError)
        {
            Debug.Log(uwr.error);
            if (null != onError)
            {
                onError();
            }
        }
        else
        {
            Texture2D texture = DownloadHandlerTexture.GetContent(uwr);
            config.Textures[index % config.Textures.Length] = texture;
            // Two requests for the same URL can both miss the cache and download; this check keeps
            // the second Add from throwing.
            if (!picAssetDictionary.ContainsKey(path))
            {
                picAssetDictionary.Add(path, texture);
            }
            if (null != onCompleted)
            {
                onCompleted();
            }
        }
        uwr.Dispose();
    }

    /// <summary>
    /// 本地加载
    /// </summary>
    /// <param name="rawImage">Raw image.</param>
    /// <param name="path">Path.</param>
    /// <param name="mono">Mono.</param>
    /// <param name="callback">Callback.</param>
    public void LoadPicAsset(RawImage rawImage, string path, MonoBehaviour mono, Action<RawImage> callback = null)
    {
        mono.StartCoroutine(LoadPicture(rawImage, path, callback));
    }



    IEnumerator LoadPicture(RawImage rawImage, string path, Action<RawImage> callback = null)
    {
        // The image loads synchronously, and the coroutine only yields afterwards, so the callback
        // runs during the LoadPicAsset call itself.
        rawImage.texture = NativeCamera.LoadImageAtPath(path);
        if (null != callback)
        {
            callback(rawImage);
        }
        yield return null;
    }

    /// <summary>
    /// 重设置Texture为正方形
    /// </summary>
    /// <returns>The for square.</returns>
    /// <param name="texture">Texture.</param>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    public Texture2D CutForSquare(Texture2D texture, int width, int height)
    {
        return new Texture2D(width, width);
    }

    /// <summary>
    /// 临时取正确色
    /// </summary>
    /// <returns>The correct color.</returns>
    public Color GetCorrectColor()
    {
        return Color.green;
    }
}
