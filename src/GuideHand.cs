/*
 * Animates a guide hand by cycling an Image through the hand sprites, advancing one frame every
 * animInterval seconds and wrapping to the first; Hide destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideHand : MonoBehaviour
{
    [SerializeField]
    public Sprite[] handsSprites;
    [SerializeField]
    public float animInterval = 0.6f;

    private Image image;

    private float time;
    private int spriteIndex;

    void Start()
    {
        image = GetComponent<Image>();
        image.sprite = handsSprites[spriteIndex];
    }

    void Update()
    {
        time += Time.deltaTime;
        if (time >= animInterval)
        {
            // The timer resets to zero rather than subtracting the interval, so leftover time from
            // a long frame is dropped.
            time = 0;
            spriteIndex++;
            if (spriteIndex >= handsSprites.Length)
            {
                spriteIndex = 0;
            }
            image.sprite = handsSprites[spriteIndex];
        }
    }

    public void Hide()
    {
        Destroy(gameObject);
    }
}
