using UnityEngine;
using UnityEngine.UI;

public static class ScreenSize
{
    /// <summary>
    /// The screen's height in the canvas's units, as the scaler sizes the canvas against its
    /// reference resolution: it matches width, height, or a blend by matchWidthOrHeight.
    /// </summary>
    public static float GetHeight(CanvasScaler scaler)
    {
        Vector2 reference = scaler.referenceResolution;
        float logWidth = Mathf.Log(Screen.width / reference.x, 2);
        float logHeight = Mathf.Log(Screen.height / reference.y, 2);
        float scale = Mathf.Pow(2, Mathf.Lerp(logWidth, logHeight, scaler.matchWidthOrHeight));
        return Screen.height / scale;
    }
}
