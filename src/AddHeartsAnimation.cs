/*
 * Animates a burst of heart icons flying from a given point to the heart counter, then adds the
 * hearts to the wallet. The static AddHearts overloads load and instantiate the prefab, point its
 * Canvas at the main camera, decide how many icons to show, and call PlayHeartsAnimation. Each
 * icon grows while following a diamond path and destroys itself on arrival. When the outer
 * sequence is killed, the wallet is credited and the animation object removes itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AddHeartsAnimation : MonoBehaviour {


	public GameObject heartImagePrefab;

	public Transform heartAnimContainer;

	public Transform hearGroupImage;
	
	void PlayHeartsAnimation (int hearts, Vector3 from, int numAnimHearts) {
		Sequence sequence = DOTween.Sequence ();
		sequence.AppendInterval (0.01f);
		for(int i=0; i < numAnimHearts; i++){
			GameObject heartAnimObj = Instantiate (heartImagePrefab);
			heartAnimObj.transform.position = from;
			heartAnimObj.transform.SetParent (heartAnimContainer);
			heartAnimObj.SetActive (true);

			// Icons start at 5% scale and grow to full size over 0.3s while travelling along the
			// 0.8s path.
			heartAnimObj.transform.localScale  = Vector3.one * 0.05f;
			Vector3 pos = heartAnimObj.transform.position;
			// A random horizontal offset of up to 0.6 units either way spreads the icons so they
			// do not overlap.
			heartAnimObj.transform.position = new Vector3 (pos.x + UnityEngine.Random.Range (-0.6f, 0.6f), pos.y, pos.z) ;
			var endPos = hearGroupImage.transform.position;
			Vector3[] movePath = GetMovePath.GetDiamondMovePath (heartAnimObj.transform.position, endPos, ParticleMoveType.LeftUp).ToArray();
			Sequence seq = DOTween.Sequence ();
			seq.Append (heartAnimObj.transform.DOScale (Vector3.one, 0.3f));
			seq.Join (heartAnimObj.transform.DOPath(movePath,0.8f, PathType.Linear, PathMode.Full3D));
			seq.OnComplete (() => {
				Destroy (heartAnimObj);
			});
			
			// Icon i waits i * 0.05s, so with 5 icons the last one leaves 0.2s after the first.
			if (i == 0) {
				sequence.Join (seq);
			} else {
				sequence.Join (seq.SetDelay (i * 0.05f));	
			}		
		}
	
		// The wallet receives `hearts`, not the number of icons, so the icon count only affects
		// the visuals.
		sequence.OnKill(()=>{
			WalletManager.Instance.AddHearts (hearts);
			Destroy (gameObject);
		});	
		// Unscaled update lets the animation run and complete even while Time.timeScale is 0.
		sequence.SetUpdate (true);	
	}
	
	public static void AddHearts(int hearts, Vector3 from, bool calcHeartNum = true){
		AddHeartsAnimation animRc = Resources.Load<AddHeartsAnimation> ("Dialogs/AddHeartsAnimation");
		AddHeartsAnimation anim = Instantiate (animRc);
		anim.GetComponent<Canvas> ().worldCamera = Camera.main;
		// With calcHeartNum false, exactly `hearts` icons are animated.
		int realAnimHearts = calcHeartNum ? CalculateAnimHearts (hearts) : hearts;
		
		anim.PlayHeartsAnimation (hearts, from, realAnimHearts);	
	}

	public static void AddHearts(int hearts, Vector3 from, int heartMultiplier){
		AddHeartsAnimation animRc = Resources.Load<AddHeartsAnimation> ("Dialogs/AddHeartsAnimation");
		AddHeartsAnimation anim = Instantiate (animRc);
		anim.GetComponent<Canvas> ().worldCamera = Camera.main;
		// For example, 500 hearts with a multiplier of 2 gives 10 * 2 = 20 icons, and this result
		// is not clamped again.
		int realAnimHearts = CalculateAnimHearts (hearts) * heartMultiplier;
		anim.PlayHeartsAnimation (hearts, from, realAnimHearts);
	}

	static int CalculateAnimHearts(int hearts) {
		// The result is hearts / 50 kept within 3 to 20, using integer division: 100 gives 3, 500
		// gives 10 and 2000 gives 20. Zero or negative hearts still give 3.
		return Mathf.Max (Mathf.Min (hearts/50, 20), 3);
	}
}
