/*
 * Rocks the object to +12 and then −12 degrees around z, twice (0.4 seconds in all), then destroys
 * its GameObject.
 */
using DG.Tweening;
using UnityEngine;

public class ShakeDisappear : MonoBehaviour {
    // Use this for initialization
    private void Start () {
        var seq = DOTween.Sequence ();

        seq.Append (transform.DOLocalRotate (new Vector3 (0, 0, 12), 0.1f));
        seq.Append (transform.DOLocalRotate (new Vector3 (0, 0, -12), 0.1f));
        seq.SetLoops (2);
        seq.OnComplete (() => {
            Destroy (gameObject);
            return;
        });
    }
}
