/*
 * Places a magnifier prefab at an anchored position, fades it in and keeps it circling an offset
 * point. Zoom loads and positions the prefab. Start fades the image in from transparent and, with
 * autoHide, fades it out and destroys it six seconds later. Update advances an angle each frame
 * and moves the image along an ellipse, while Hide fades it out and destroys it early.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HintMagnifier : MonoBehaviour
{
    [SerializeField]
    private Image magnifier;
    [SerializeField]
    private float offsetX;

    [Header("Anim")]
    [SerializeField]
    private float speed = 2;
    [SerializeField]
    private float moveCircleWidth = 30;
    [SerializeField]
    private float moveCircleHeight = 20;
    [SerializeField]
    private float offsetY = -30;
    [SerializeField]
    private bool autoHide = true;

    private float timeCounter = 0;
    Vector2 position;

    public static HintMagnifier Zoom(Transform parent, Vector2 position)
    {
        var obj = Resources.Load<GameObject>("Prefabs/Hint/HintMagnifier");
        obj = GameObject.Instantiate<GameObject>(obj, parent);

        var magnifier = obj.GetComponent<HintMagnifier>();
        magnifier.GetComponent<RectTransform>().anchoredPosition = position;

        return magnifier;
    }

    void Start()
    {
        var color = magnifier.color;
        color.a = 0.0f;
        magnifier.color = color;

        var seq = DOTween.Sequence()
            .AppendInterval(!autoHide? 0.1f: 1)
            .Append(magnifier.DOFade(1f, 0.5f));

        if (autoHide)
        {
            seq.AppendInterval(6f)
                .Append(magnifier.DOFade(0f, 0.5f))
                .OnComplete(() => Destroy(gameObject));
        }
    }

    void Update()
    {
        // The angle, in radians, grows by speed per second; with speed 2 a full loop takes about
        // 3.14 seconds.
        timeCounter += speed * Time.deltaTime;

        PlayAnim(magnifier.GetComponent<RectTransform>(), timeCounter, moveCircleWidth, moveCircleHeight);
    }

    /// <summary>
    /// 瞄着的动画
    /// </summary>
    /// <param name="timeCounter">周期时间</param>
    /// <param name="circleWidth">宽度</param>
    /// <param name="circleHeight">长度</param>
    private void PlayAnim(RectTransform magnifierRect, float timeCounter, float circleWidth, float circleHeight)
    {
        // This traces an ellipse with radii circleWidth and circleHeight, centred on (offsetX,
        // offsetY) in the image's anchored space.
        var x = Mathf.Cos(timeCounter) * circleWidth;
        var y = Mathf.Sin(timeCounter) * circleHeight;

        magnifierRect.anchoredPosition = new Vector2 (x + offsetX, y + offsetY);
    }

    public void Hide()
    {
        magnifier.DOFade(0f, 0.3f).OnComplete(() => Destroy(gameObject));
    }
}
