/*
 * Shows one short text tip at a time through the static instance set in Awake. ShowTip removes any
 * current tip and tween, creates a new tip from the prefab and fades it in over 0.2 s. The tip
 * holds for 1 s, fades out over 0.5 s and is then destroyed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipController : MonoBehaviour
{
    /// <summary>
    /// Holds whichever instance ran Awake last.
    /// </summary>
    public static TipController instance;
    public RectTransform tipContainer;
    public GameObject tipPrefab;

    private Sequence tweener;
    private GameObject tip;

    private void Awake()
    {
        instance = this;
    }

    public void ShowTip(string message)
    {
        // Killing the old tween first means its OnComplete does not run and only one tip exists at
        // a time.
        KillTween();

        tip = Instantiate(tipPrefab);
        tip.transform.SetParent(tipContainer, false);

        tip.GetComponentInChildren<Text>().text = message;

        tweener = DOTween.Sequence();
        // The prefab needs a CanvasGroup and a child Text.
        CanvasGroup canvasGroup = tip.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        tweener.Append(canvasGroup.DOFade(1, 0.2f))
            .Append(canvasGroup.DOFade(0, 0.5f).SetDelay(1f)).
            OnComplete(()=>{ Destroy(tip);tip = null; });
    }

    void KillTween()
    {
        if(tweener != null)
        {
            tweener.Kill();
            tweener = null;
        }

        if (null != tip)
        {
            Destroy(tip);
            tip = null;
        }
    }
}
