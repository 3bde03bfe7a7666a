/*
 * Drives a hint button. Each frame it shows the free-hint count, or a video icon when none are
 * left. PlayAnim builds one endless attention sequence: a light fades in and out twice, then the
 * hint icon wobbles. StopAnim kills that sequence and hides the light.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HintButton : MonoBehaviour {

	[SerializeField]
	private Image hintImage;
	[SerializeField]
	private Image light;
	[SerializeField]
	private Image freeHint;
	[SerializeField]
	private Text freeHintText;
	[SerializeField]
	private Image videoImage;

	/// <summary>
	/// Non-null only while the looping animation exists; PlayAnim uses it to ignore repeat calls.
	/// </summary>
	private Sequence seq;

	// Use this for initialization
	void Start () {
		light.gameObject.SetActive (false);
	}

	void Update() {
		// Polled every frame, so the button follows changes to the free hint count without any
		// event.
		int freeHintCount = UserStrategy.GetFreeHint ();
		if (freeHintCount > 0) {
			freeHint.gameObject.SetActive (true);
			freeHintText.text = freeHintCount.ToString ();
			videoImage.gameObject.SetActive (false);
		} else {
			freeHint.gameObject.SetActive (false);
			videoImage.gameObject.SetActive (true);
		}
	}

	public void PlayAnim()
	{
		if (seq != null) {
			return;
		}
		light.gameObject.SetActive (true);
		// Alpha starts at 0, so the first fade rises from invisible.
		light.SetAlpha (0);
		var lightSequence = DOTween.Sequence ();
		lightSequence.Append (light.DOFade (1f, 0.6f));
		lightSequence.AppendInterval (0.5f);
		lightSequence.Append (light.DOFade (0, 0.6f));
		lightSequence.AppendInterval (0.2f);
		lightSequence.Append (light.DOFade (1f, 0.6f));
		lightSequence.AppendInterval (0.5f);
		lightSequence.Append (light.DOFade (0, 0.6f));
		var wobbleSequence = DOTween.Sequence ();
		// The swings narrow by 6 degrees each step (30, -24, 18, -12) and settle at 0, taking 0.5
		// s in all.
		wobbleSequence.Append (hintImage.transform.DOLocalRotate (new Vector3 (0, 0, 30), 0.1f));
		wobbleSequence.Append (hintImage.transform.DOLocalRotate (new Vector3 (0, 0, -24), 0.1f));
		wobbleSequence.Append (hintImage.transform.DOLocalRotate (new Vector3 (0, 0, 18), 0.1f));
		wobbleSequence.Append (hintImage.transform.DOLocalRotate (new Vector3 (0, 0, -12), 0.1f));
		wobbleSequence.Append (hintImage.transform.DOLocalRotate (new Vector3 (0, 0, 0), 0.1f));
		// One loop lasts 5.6 s: 3.6 s of light (four 0.6 s fades plus 1.2 s of pauses), a 0.5 s
		// gap, the 0.5 s wobble and a 1 s rest.
		seq = DOTween.Sequence ();
		seq.Append (lightSequence);
		seq.AppendInterval (0.5f);
		seq.Append (wobbleSequence);
		seq.AppendInterval (1f);
		// -1 loops forever. SetUpdate(true) runs the sequence on unscaled time, so it keeps
		// playing while Time.timeScale is 0.
		seq.SetLoops (-1);
		seq.SetUpdate (true);
	}

	public void StopAnim()
	{
		if (seq != null) {
			seq.Kill ();
			// The light is hidden because the kill can stop it mid-fade.
			light.gameObject.SetActive (false);
			seq = null;
		}
	}
}
