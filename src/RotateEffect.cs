/*
 * Rotates the object one full turn around local z every duration seconds at constant speed,
 * forever; the sign of dir picks the direction.
 */
using DG.Tweening;
using UnityEngine;

public class RotateEffect : MonoBehaviour {

    [SerializeField]
    private int dir = 1;
    [SerializeField]
    private int duration = 12;
    // Use this for initialization
    private void Start () {
        transform.DORotate (new Vector3 (0, 0, -360 * dir), duration, RotateMode.LocalAxisAdd)
            .SetLoops (-1, LoopType.Incremental)
            .SetEase (Ease.Linear);
    }
}
