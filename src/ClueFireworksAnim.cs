/*
 * Flies a fireworks effect from one point to another and then reports completion. Show
 * instantiates the prefab at `from` and calls PlayAnim. PlayAnim moves the effect along a diamond
 * path that randomly goes left-up or right-up.
 */
using UnityEngine;
using System;
using DG.Tweening;
public class ClueFireworksAnim : MonoBehaviour {
	public static void Show(Vector3 from, Vector3 to, System.Action onComplete) {
		GameObject pb = Resources.Load<GameObject> ("Prefabs/Effects/ClueFireworks");
		pb = GameObject.Instantiate (pb);
		pb.transform.position = from;
		ClueFireworksAnim anim = pb.GetComponent<ClueFireworksAnim> ();
		anim.PlayAnim (from, to, onComplete);
	}

	/// <summary>
	/// The Vector2 parameters drop the z of the positions passed in. The path starts from the
	/// current transform position, which Show has already set to `from`.
	/// </summary>
	public void PlayAnim(Vector2 from, Vector2 to, System.Action onComplete) {
		gameObject.SetActive (false);
		// Range(0, 2) returns 0 or 1, so each direction has an even chance.
		var randomIndex = UnityEngine.Random.Range (0, 2);
		var moveType = randomIndex == 1 ? ParticleMoveType.LeftUp : ParticleMoveType.RightUp;
		Vector3[] movePath = GetMovePath.GetDiamondMovePath (transform.position, to, moveType).ToArray ();
		Sequence seq = DOTween.Sequence ();

		seq.Append (transform.DOPath (movePath, 1.5f, PathType.Linear, PathMode.Full3D).SetEase (Ease.OutCubic));
		// The object stays hidden for the first 0.4s of the 1.5s flight.
		seq.InsertCallback (0.4f, () => {
			this.gameObject.SetActive (true);
		});
		// It waits 0.15s after arriving before being destroyed and running the callback.
		seq.AppendInterval (0.15f);
		seq.OnComplete (() => {
			Destroy (this.gameObject);
			if (onComplete != null) {
				onComplete ();
			}
		});
	}
}
