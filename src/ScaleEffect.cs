/*
 * Pops the object in by setting its local scale to startValue, then tweening it to targetValue
 * over duration seconds with the chosen ease.
 */
using DG.Tweening;
using UnityEngine;

public class ScaleEffect : MonoBehaviour {
    [SerializeField]
    private Vector3 startValue = Vector3.zero;
    [SerializeField]
    private Vector3 targetValue = Vector3.one;
    [SerializeField]
    private float duration = 1;

    [SerializeField]
    private Ease easeType = Ease.OutBack;
    // Use this for initialization
    private void Start () {
        transform.localScale = startValue;
        transform.DOScale (targetValue, duration).SetEase (easeType);
    }
}
