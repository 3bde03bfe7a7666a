/*
 * Grows the object from zero scale with a bouncing settle. It overshoots to 1.1, then swings above
 * and below 1 with shrinking amplitude and shorter steps, ending at exactly 1 after about 0.88
 * seconds.
 */
using DG.Tweening;
using UnityEngine;

public class ScaleEffectUp : MonoBehaviour {
    // Use this for initialization
    private void Start () {
        transform.localScale = Vector3.zero;
        var seq = DOTween.Sequence ();
        seq.Append (transform.DOScale (Vector3.one * 1.1f, 0.3f).SetEase (Ease.OutBack));
        seq.Append (transform.DOScale (Vector3.one * .97f, 0.2f));
        seq.Append (transform.DOScale (Vector3.one * 1.02f, 0.135f));
        seq.Append (transform.DOScale (Vector3.one * .987f, 0.090f));
        seq.Append (transform.DOScale (Vector3.one * 1.009f, 0.060f));
        seq.Append (transform.DOScale (Vector3.one * .994f, 0.040f));
        seq.Append (transform.DOScale (Vector3.one * 1.004f, 0.027f));
        seq.Append (transform.DOScale (Vector3.one * .998f, 0.018f));
        seq.Append (transform.DOScale (Vector3.one * 1f, 0.012f));
    }
}
