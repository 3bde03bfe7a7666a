using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class CustomUtil
{
    /// <summary>
    /// Returns the object as it is, or a new one when there is none yet.
    /// </summary>
    public static T Check<T>(T obj) where T : class, new()
    {
        if (obj == null)
        {
            obj = new T();
        }
        return obj;
    }

    /// <summary>
    /// Fades the alpha of the object's CanvasGroup, so the object and all its children fade
    /// together.
    /// </summary>
    public static Tween DoGroupFade(GameObject go, float endValue, float duration)
    {
        return GetGroup(go).DOFade(endValue, duration);
    }

    public static void SetGroupAlpha(GameObject go, float alpha)
    {
        GetGroup(go).alpha = alpha;
    }

    /// <summary>
    /// True when min &lt;= value &lt; max, so an array length works as max.
    /// </summary>
    public static bool InBetween(int value, int min, int max)
    {
        return value >= min && value < max;
    }

    public static void SetButtonImg(Button button, Sprite sprite)
    {
        button.image.sprite = sprite;
    }

    private static CanvasGroup GetGroup(GameObject go)
    {
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        if (group == null)
        {
            group = go.AddComponent<CanvasGroup>();
        }
        return group;
    }
}
