using UnityEngine;

/// <summary>
/// The tutorial's tapping hand over a difference; both picture copies get one, and only the
/// lower copy shows its hand.
/// </summary>
public class HandGuide : MonoBehaviour
{
    [SerializeField]
    private GameObject hand;

    public void SetHandActive(bool active)
    {
        hand.SetActive(active);
    }
}
