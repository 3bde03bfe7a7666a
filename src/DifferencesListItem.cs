using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the bottom bar's found list: empty until its difference is found, then a check
/// mark, or the clue's picture when the difference carried a clue.
/// </summary>
public class DifferencesListItem : MonoBehaviour
{
    [SerializeField]
    private Image checkMark;

    [SerializeField]
    private Image clueImage;

    private void Awake()
    {
        checkMark.gameObject.SetActive(false);
        clueImage.gameObject.SetActive(false);
    }

    public void Bingo(Sprite clueSprite)
    {
        if (clueSprite != null)
        {
            clueImage.sprite = clueSprite;
            clueImage.gameObject.SetActive(true);
        }
        else
        {
            checkMark.gameObject.SetActive(true);
        }
    }
}
