/*
 * Spins the object by speed degrees per real second, unaffected by Time.timeScale, until StopAnim
 * is called.
 */
using UnityEngine;

public class RotateAnimation : MonoBehaviour {
    private float lastTime;
    private bool isCancelled;
    public float speed = -75f;

    // Use this for initialization
    private void Start () {
        lastTime = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    private void Update () {
        if (isCancelled) return;
        // For example, 0.02 s since the last frame at −75 gives a turn of −1.5 degrees.
        var deltaTime = Time.realtimeSinceStartup - lastTime;
        transform.Rotate (transform.forward * (deltaTime * speed));
        lastTime = Time.realtimeSinceStartup;
    }

    public void StopAnim () {
        isCancelled = true;
    }
}
