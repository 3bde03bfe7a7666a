/*
 * Fetches competitor avatar images and caches them as sprites. LoadInfo assigns a cached sprite
 * and calls back at once. On a miss, RequestInfo starts a download coroutine on the caller's
 * MonoBehaviour. That coroutine builds a sprite, assigns it to the Image, caches it by Competitor
 * and then calls back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 获取匹配用户信息
/// </summary>
public class MatchInfoManager : Singleton<MatchInfoManager>
{
    /// <summary>
    /// 用户信息缓存
    /// </summary>
    Dictionary<Competitor, Sprite> competitorPhotos;

    /// <summary>
    /// 当前用户信息
    /// </summary>
    private Competitor userInfo;

    public MatchInfoManager()
    {
        Init();
        competitorPhotos = new Dictionary<Competitor, Sprite>();
    }

    BattleUsersInfo battleUsersInfo;

    public BattleUsersInfo BattleUsersInfo { get { return battleUsersInfo; } }

    string[] ids;

    /// <summary>
    /// Gets the user info.
    /// </summary>
    /// <value>The user info.</value>
    public Competitor UserInfo
    {
        get{
            // Created on first read and kept for every later read.
            if (null == userInfo)
            {
                userInfo = new Competitor { ID = "00001", Name = "TESTER", Avatar = "http://beebom.com/wp-content/uploads/2016/01/Reverse-Image-Search-Engines-Apps-And-Its-Uses-2016.jpg" };
            }
            return userInfo;
        }
    }

    private void Init()
    {

    }
    /// <summary>
    /// 获取加载信息
    /// </summary>
    /// <param name="image">Image.</param>
    /// <param name="competitor">Competitor.</param>
    /// <param name="mono">Mono.</param>
    /// <param name="callback">Callback.</param>
	public void LoadInfo(Image image,Competitor competitor, MonoBehaviour mono,System.Action callback = null)
    {
        // The cache is keyed by the Competitor object, so lookups depend on how Competitor defines
        // equality.
        if(competitorPhotos.TryGetValue(competitor, out Sprite sprite))
        {
            image.sprite = sprite;
            if (null != callback)
            {
                callback();
            }
            return;
        }
        RequestInfo(image, competitor, mono, callback);
    }

    public void RequestInfo(Image image, Competitor competitor, MonoBehaviour mono, System.Action callback = null)
    {
        // This bypasses the cache, so calling it directly always downloads again.
        mono.StartCoroutine(LoadPhoto(image, competitor, callback));
    }

    IEnumerator LoadPhoto(Image image, Competitor competitor, System.Action callback = null)
    {
        UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(competitor.Avatar);
        yield return uwr.SendWebRequest();

        // On failure the image is left as it is, and the callback still runs.
        if (uwr.isNetworkError || uwr.isHttpError)
        {
            Debug.Log(uwr.error);
            if (null != callback)
            {
                callback();
            }
        }
        else
        {
            Texture2D texture = DownloadHandlerTexture.GetContent(uwr);
            // The sprite covers the whole texture, and Vector2.zero places its pivot at the
            // bottom-left corner.
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            image.sprite = sprite;
            // Guards against two overlapping downloads for the same competitor both adding an
            // entry.
            if (!competitorPhotos.ContainsKey(competitor))
            {
                competitorPhotos.Add(competitor, sprite);
            }
            if (null != callback)
            {
                callback();
            }
        }
        uwr.Dispose();
    }

}
