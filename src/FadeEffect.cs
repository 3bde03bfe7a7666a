/*
 * Fades the attached Image's alpha from startValue to targetValue over duration seconds and back,
 * forever, after first forcing the alpha to startValue.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FadeEffect : MonoBehaviour {
    [SerializeField]
    private float targetValue = 1;
    [SerializeField]
    private float startValue = 0;
    [SerializeField]
    private float duration = 2;
    // Use this for initialization
    private void Start () {
        var image = GetComponent<Image> ();
        UnityUtil.SetAlpha (image, startValue);
        image.DOFade (targetValue, duration).SetLoops (-1, LoopType.Yoyo);
    }
}
