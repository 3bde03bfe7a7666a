/*
 * Runs two endless looping sequences on the home play button. One pulses its scale up to 1.2 and
 * back, then waits 2.5s. The other flashes and shrinks the light, slides the progress rect to
 * x=342 over 0.6s, then waits 2s before repeating.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HomePlayBtnAnim : MonoBehaviour {
	public Image light;
	public RectTransform progress;

	void Start () {
		RectTransform lightTransform = light.GetComponent<RectTransform>();

		Sequence pulseSequence = DOTween.Sequence ();
		pulseSequence.Append (transform.DOScale (1.2f, 0.5f))
		.Append (transform.DOScale (1, 0.2f))
		.Append (transform.DOScale (1.1f, 0.2f))
		.Append (transform.DOScale (1, 0.2f))
		.AppendInterval(2.5f).SetLoops (-1);

		Sequence lightSequence = DOTween.Sequence ();
		lightSequence.Append (light.DOFade (1, 0.3f))
		.Join (lightTransform.DOScale (1, 0.3f))
		.Join (lightTransform.DORotate(new Vector3(0,0,0),0.3f))
		.Append (light.DOFade (0, 0.2f))
		.Join (lightTransform.DOScale (0.5f, 0.2f))
		.AppendInterval (0.5f)
		.Append (progress.DOAnchorPosX (342, 0.6f))
		.AppendInterval(2).SetLoops (-1);
		
	}
		
}
