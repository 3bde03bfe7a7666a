/*
 * Decides how one difference marker appears on the upper or lower picture.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiffItem : MonoBehaviour
{
    public Image image;
    public Sprite anotherSprite;

    public void SetIsAnother(bool isAnother)
    {
        // With an alternate sprite, the item switches to it and shows on the other picture, and is
        // left untouched otherwise. Without one, the item is hidden on the other picture.
        if (anotherSprite != null)
        {
            if (isAnother)
            {
                image.sprite = anotherSprite;
                gameObject.SetActive(true);
            }
            return;
        }
        gameObject.SetActive(!isAnother);
    }
}
