/*
 * Rotates target around this object's position. Target is briefly parented to the pivot while the
 * pivot's world rotation is set, then both objects regain their original parents.
 */
using UnityEngine;

public class RotationPivot : MonoBehaviour {

    public Transform target;
    public void SetRotation (Quaternion newRotation) {
        Transform oldParent = transform.parent;
        Transform targetParent = target.parent;
        RemoveParents ();
        target.SetParent (transform);
        transform.rotation = newRotation;
        RemoveParents ();
        transform.SetParent (oldParent);
        target.SetParent (targetParent);
    }

    private void RemoveParents () {
        target.SetParent (null);
        transform.SetParent (null);
    }
}
