/*
 * Animates a heart icon breaking on a wrong answer. The heart image shakes sideways in widening
 * rounds, then it is hidden and two broken halves are shown. Start records the image's resting
 * position, and each shake returns to it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HeartItem : MonoBehaviour
{
    [SerializeField]
    public Image defaultImg;

    [SerializeField]
    public Image heartImg;

    [SerializeField]
    public Image heartBrokenImgLeft;

    [SerializeField]
    public Image heartBrokenImgRight;

    private const int SHAKE_COUNT_MAX = 5;
    private const float SHAKE_DURATION = 0.03f;

    private Vector2 originPosition;
    /// <summary>
    /// Counts shake rounds across calls and is never reset here. After the first five rounds, a
    /// later Wrong skips the shake and goes straight to the broken halves.
    /// </summary>
    private int shakeCount = 0;

    void Start()
    {
        originPosition = heartImg.rectTransform.localPosition;
    }

    public void Wrong()
    {
		BrokenAnim(()=>{
			HeartBrokenAnim();
		});
    }

	/// <summary>
	/// Each call runs one right-left round of four 0.03 s tweens, then calls itself from OnComplete
	/// with shakeX carried over. shakeX grows by 2 per round, so the offsets go 2, 4, 6, 8 and 10
	/// over the five rounds, about 0.6 s in all, before onComplete runs.
	/// </summary>
	private void BrokenAnim(System.Action onComplete, float shakeX = 0)
    {
        if (shakeCount >= SHAKE_COUNT_MAX)
        {
			if (onComplete != null) {
				onComplete ();
			}
            return;
        }
        shakeCount++;
        shakeX += 2;
        var seq = DOTween.Sequence ();
		seq.Append (heartImg.rectTransform.DOLocalMove (originPosition + new Vector2(shakeX, 0), SHAKE_DURATION).SetEase (Ease.InOutQuad));
		seq.Append (heartImg.rectTransform.DOLocalMove (originPosition, SHAKE_DURATION).SetEase (Ease.Linear));
		seq.Append (heartImg.rectTransform.DOLocalMove (originPosition + new Vector2(-shakeX, 0), SHAKE_DURATION).SetEase (Ease.InOutQuad));
		seq.Append (heartImg.rectTransform.DOLocalMove (originPosition, SHAKE_DURATION).SetEase (Ease.Linear));
		seq.OnComplete (()=>{
			BrokenAnim(onComplete, shakeX);
		});
    }

    private void HeartBrokenAnim()
    {
        heartImg.gameObject.SetActive(false);
        heartBrokenImgLeft.gameObject.SetActive(true);
        heartBrokenImgRight.gameObject.SetActive(true);
    }
}
