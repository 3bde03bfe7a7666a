using UnityEngine;
using UnityEngine.UI;

public static class UnityUtil
{
    /// <summary>
    /// Changes only the alpha of the graphic's color.
    /// </summary>
    public static void SetAlpha(this Graphic graphic, float alpha)
    {
        Color color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }

    /// <summary>
    /// Sets the color from an HTML color such as "#ff2b00", with the given alpha.
    /// </summary>
    public static void SetColor(this Graphic graphic, string htmlColor, float alpha)
    {
        Color color;
        ColorUtility.TryParseHtmlString(htmlColor, out color);
        color.a = alpha;
        graphic.color = color;
    }
}
