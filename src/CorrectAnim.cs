/*
 * Animates the attached Image's fillAmount from zero up to full. Play restarts the fill, and Stop
 * shows it full at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class CorrectAnim : MonoBehaviour {
    private Image circleImg;
    private bool isStart;
    private float timeCounter;

    public float speed = 1;
    // Use this for initialization
    void Start () {
        circleImg = GetComponent<Image>();
        Play();
	}
	
	// Update is called once per frame
	void Update () {
        // This keeps counting while idle, so Play resets it to zero for each run to start with
        // tiny steps.
        timeCounter += Time.deltaTime * speed;
        if (isStart)
        {
            // The step is the sine of scaled elapsed time, so the fill starts slowly and speeds
            // up.
            circleImg.fillAmount += Mathf.Sin(timeCounter);
            if (circleImg.fillAmount >= 1)
            {
                isStart = false;
            }
        }
	}

    public void Play()
    {
        timeCounter = 0;
        circleImg.fillAmount = 0;
        isStart = true;
    }

    public void Stop()
    {
        circleImg.fillAmount = 1;
        isStart = false;
    }
}
