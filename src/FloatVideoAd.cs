using UnityEngine;

/// <summary>
/// A small video ad that floats over the win page, made hidden while the level is played and
/// shown at one of the win page's spots.
/// </summary>
public class FloatVideoAd : MonoBehaviour
{
    public static GameObject createObject(GameObject parent)
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/FloatVideoAd");
        GameObject floatVideoAdObj = Instantiate(prefab, parent.transform);
        floatVideoAdObj.SetActive(false);
        return floatVideoAdObj;
    }

    /// <summary>
    /// Moves onto a spot picked at random and shows; with no spots given it stays hidden.
    /// </summary>
    public void ShowAtRandomPosition(GameObject[] positions)
    {
        if (positions.Length == 0)
        {
            return;
        }
        GameObject position = positions[Random.Range(0, positions.Length)];
        transform.SetParent(position.transform, false);
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
        PlatformUtils.ReportEvent("float_video_ad", "show", string.Empty);
    }
}
