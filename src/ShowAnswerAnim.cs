/*
 * Pulses the scale up to 1.2 over 1.5 seconds, back to 1 over 1 second, forever.
 */
using DG.Tweening;
using UnityEngine;

public class ShowAnswerAnim : MonoBehaviour {
	// Use this for initialization
	void Start () {
		var seq = DOTween.Sequence ();
		seq.Append (transform.DOScale (1.2f, 1.5f)).Append (transform.DOScale (1, 1)).SetLoops (-1);
	}
}
