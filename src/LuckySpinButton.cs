/*
 * Rotates the wheel image each frame at a speed that falls from 1000 degrees per second toward
 * zero over a five-second countdown. At zero, a looping wheel restarts the countdown, and a
 * non-looping one stops for good.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckySpinButton : MonoBehaviour
{
    [SerializeField] protected Image wheel;
    private bool isStopped;
    private bool isLoop;
    private float timeLeft = 5;
    void Update()
    {
        if (isStopped) return;

        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0 && !isStopped)
        {
            if (isLoop)
            {
                timeLeft = 5;
            }
            else
            {
                Stop();
            }
        }
        // Speed is the remaining time times 200, so 5 s left gives 1000 degrees per second and 2.5
        // s gives 500.
        SpinUpdate(timeLeft * 200);
    }
    private void SpinUpdate(float speed)
    {
        if (speed <= 0) return;

        Vector3 euler = wheel.transform.rotation.eulerAngles;
        {
            euler.z += speed * Time.deltaTime;
            if (euler.z > 360)
            {
                euler.z -= 360;
            }
            else if (euler.z < 360)
            {
                euler.z += 360;
            }
            wheel.transform.eulerAngles = euler;
        }
    }

    public void Stop()
    {
        isStopped = true;
    }

    public void SetLoop(bool isLoop)
    {
        this.isLoop = isLoop;
    }
}
