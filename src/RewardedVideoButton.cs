/*
 * Swaps between a loading image and a video image, showing exactly one, and exposes the Button on
 * the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardedVideoButton : MonoBehaviour
{
    public Image loading;
    public Image videoImg;
    public void ShowLoading(bool isLoading)
    {
        loading.gameObject.SetActive(isLoading);
        videoImg.gameObject.SetActive(!isLoading);
    }

    /// <summary>
    /// Runs GetComponent on every access.
    /// </summary>
    public Button Button { get { return GetComponent<Button>(); } }
}
