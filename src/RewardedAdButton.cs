/*
 * Swaps a rewarded-ad button between its loading image and its video image, showing exactly one of
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardedAdButton : MonoBehaviour
{
    public Image loading;
    public Image videoImage;

    public void ShowLoading(bool isLoading)
    {
        loading.gameObject.SetActive(isLoading);
        videoImage.gameObject.SetActive(!isLoading);
    }
}
