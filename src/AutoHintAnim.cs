/*
 * Fills the circle over 1s, then fades it out starting at 1s. The particles stop at 4s and the
 * object is destroyed at 6s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AutoHintAnim : MonoBehaviour {
	public Image circleImage;
	public ParticleSystem particleSystem;
	// Use this for initialization
	void Start () {
		circleImage.fillAmount = 0;
		circleImage.DOFillAmount (1, 1);

		Timer.Schedule(1,()=>{
			circleImage.DOFade (0, 1);
		},this);
		Timer.Schedule(4,()=>{
			particleSystem.Stop ();
		},this);
		Timer.Schedule(6,()=>{
			Destroy(this.gameObject);
		},this);

	}
}
