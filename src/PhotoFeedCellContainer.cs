/*
 * Holds at most one PhotoFeedCell. Assigning a new cell detaches the old one from the hierarchy
 * and makes it inactive, then parents the new one here and activates it; assigning the current
 * value again does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhotoFeedCellContainer : MonoBehaviour {

    private PhotoFeedCell element;

    public PhotoFeedCell Element
    {
        get
        {
            return element;
        }
        set
        {
            if (element == value)
            {
                return;
            }

            if (element != null)
            {
                element.gameObject.transform.SetParent(null);
                element.gameObject.SetActive(false);
            }
            element = value;
            if (element != null)
            {
                element.gameObject.transform.SetParent(this.transform);
                element.gameObject.SetActive(true);
            }
        }
    }
}
