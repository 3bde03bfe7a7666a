/*
 * Plays a correct-answer effect: on start it plays the right-answer sound, fills a circle image up
 * from empty, and fades a light image in, holds it, then fades it out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Video;


public class NewModeCorrectAnim : MonoBehaviour {

    public Image circleImg;
    private bool isStart = false;
    private float timeCounter = 0;
    public Image light; 
    public float speed = 1f;//扩散速度
    // Use this for initialization
    void Start () {

        Play();

        SoundManager.RightSound();

        Sequence doSeq = DOTween.Sequence();

        doSeq.Append(light.DOFade(1, 1f)).AppendInterval(0.5f).Append(light.DOFade(0, 0.1f));

    }

    // Update is called once per frame
    void Update () {

        timeCounter += Time.deltaTime * speed;

        if (isStart) { 
            // Each frame adds the sine of the accumulated time, so the first frames add very
            // little and the fill speeds up as timeCounter grows.
            circleImg.fillAmount += Mathf.Sin(timeCounter);

            if (circleImg.fillAmount >= 1)
            {
                isStart = false;
            }
        }
    }

    public void Play()
    {
        circleImg.fillAmount = 0;

        isStart = true;
    }

    public void Stop()
    {
        circleImg.fillAmount = 1;

        isStart = false;
    }
}
