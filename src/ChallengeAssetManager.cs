/*
 * Pools challenge item Images and picks random option sprites with a matching background colour.
 * SpawnItems reuses an Image from the closed list or instantiates the prefab loaded in the
 * constructor, and records it as open. UnSpawnItems moves every open Image under a shared holder
 * and back to the closed list. GetSprite picks a random option folder and stores its index in key.
 * GetBgColor then reads key, so its colour matches the most recent GetSprite call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 资源管理类 后面其他地方用到 可单独提取出来
/// </summary>
public class ChallengeAssetManager : Singleton<ChallengeAssetManager>
{
    /// <summary>
    /// 直接用Resource方式加载的图片，data key必须为类型 int ， 如果用asset bundle加载，要改成参数
    /// </summary>
    int optionCount = 0, key;

    /// <summary>
    /// 临时使用
    /// </summary>
    Image item;

    /// <summary>
    /// Open holds Images currently handed out, and closed holds returned ones, which are reused
    /// from the front.
    /// </summary>
    List<Image> challengeOpenList = new List<Image>();
    List<Image> challengeCloseList = new List<Image>();

    /// <summary>
    /// Indexed by key, so it needs at least five entries to cover Random.Range(0, 5).
    /// </summary>
    List<string> ColorConfig = new List<string>() { "FFFFFF", "FFFFFF", "FFF080", "6CD680", "6C2C80" };

    /// <summary>
    /// UI父节点
    /// </summary>
    Transform parent;

    public Transform Parent
    {
        get
        {
            if (null == parent)
            {
                // Created on first use as the holder that returned Images are moved under.
                parent = new GameObject("ChallengeAssetManager").transform;
            }
            return parent;
        }
    }

    public ChallengeAssetManager()
    {
        item = Resources.Load<Image>("Challenge/ChallengeItem");
    }

    /// <summary>
    /// 按需生成对象
    /// </summary>
    /// <returns>The items.</returns>
    public Image SpawnItems(Transform parent)
    {
        Image image;
        if (challengeCloseList.Count == 0)
        {
            image = GameObject.Instantiate(item, parent);
        }
        else
        {
            image = challengeCloseList[0];
            challengeCloseList.RemoveAt(0);
            image.transform.SetParent(parent);
        }
        challengeOpenList.Add(image);
        return image;
    }

    /// <summary>
    /// 取消对象显示
    /// </summary>
    public void UnSpawnItems()
    {
        for (int i = 0; i < challengeOpenList.Count; i++)
        {
            var image = challengeOpenList[i];
            image.transform.SetParent(Parent);
            challengeCloseList.Add(image);
        }
        challengeOpenList.Clear();
    }

    /// <summary>
    /// 获取精灵
    /// </summary>
    /// <returns>The sprite.</returns>
    public void GetSprite(out Sprite bg,out Sprite answer,out Sprite other)
    {
        Sprite[] sprites = GetOptionSprites();
        if (sprites.Length >= 2)
        {
            // The integer Random.Range excludes its maximum, so random is 0 or 1; for example, 1
            // gives answer sprites[1] and other sprites[0].
            int random = Random.Range(0, 2);
            answer = sprites[random];
            other = sprites[1 - random];
            // Only exactly three sprites supply their own background; two, or more than three,
            // fall back to the shared bg sprite.
            if (sprites.Length == 3)
            {
                bg = sprites[2];
            }
            else
            {
                bg = Resources.Load<Sprite>("Challenge/Sprites/bg");
            }
        }
        else
        {
            // A folder with fewer than two sprites leaves all three outputs null.
            other = answer = bg = null;
        }
    }

    /// <summary>
    /// 获取背景图片列表
    /// </summary>
    /// <returns>The option sprites.</returns>
    Sprite[] GetOptionSprites()
    {
        key = Random.Range(0, 5);
        return Resources.LoadAll<Sprite>(string.Format("Challenge/Sprites/Option_{0}", key));
    }



    /// <summary>
    /// Gets the bg color.
    /// </summary>
    /// <returns>The bg color.</returns>
    public Color GetBgColor()
    {
        Color color;
        // key is 0 until GetSprite has run.
        ColorUtility.TryParseHtmlString("#" + ColorConfig[key], out color);
        return color;
    }


    public void Clear()
    {
        // Only the lists are emptied; the Image objects themselves are not destroyed here.
        challengeOpenList.Clear();
        challengeCloseList.Clear();
    }
}
