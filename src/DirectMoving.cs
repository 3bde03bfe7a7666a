/*
 * Scrolls a UI element horizontally each frame at speed, and shifts it back by verticalSize
 * whenever its anchored x rises above zero.
 */
using UnityEngine;

public class DirectMoving : MonoBehaviour {

    [Tooltip("Moving speed on Y axis in local space")]
    public float speed;
    public float verticalSize;
    private RectTransform rect;

	void Start ()
    {
        rect = GetComponent<RectTransform>();
    }
	
	void Update ()
    {
        // Scaling by deltaTime keeps the motion frame-rate independent: at speed 100 and 0.02 s
        // per frame, x drops by 2.
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x - Time.deltaTime * speed, rect.anchoredPosition.y);

        if(rect.anchoredPosition.x > 0)
        {
            RepositionBackground();
        }
    }

    void RepositionBackground()
    {
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x - verticalSize, rect.anchoredPosition.y);
    }
}
