/*
 * Plays the home intro once, then loops a lightning flicker. The static isDisplayed flag persists
 * across instances. Once OnAnimEnd has run, later instances remove their Animator in Awake and go
 * straight to the loop. OnAnimEnd also raises HomeAnimEndEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class HomeAnim : MonoBehaviour
{
    public static bool isDisplayed = false;
    public Image lightning;
    private Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();

        if (isDisplayed)
        {
            GameObject.Destroy(animator);
            PlayLoopAnim();
        }
    }

    public void OnAnimEnd()
    {
        isDisplayed = true;
        GameEvents.HomeAnimEndEvent.Invoke();
        GameObject.Destroy(animator);
        PlayLoopAnim();
    }

    /// <summary>
    /// Each cycle dims to 0.1 over 1s, flashes to full, dips, flashes again, then waits 1.2s. One
    /// cycle lasts 2.7s and repeats forever.
    /// </summary>
    public void PlayLoopAnim()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(lightning.DOFade(0.1f,1))
                    .Append(lightning.DOFade(1f,0.2f).SetEase(Ease.Flash))
                    .Append(lightning.DOFade(0.1f,0.1f))
                    .Append(lightning.DOFade(1f,0.2f).SetEase(Ease.Flash))
                    .AppendInterval(1.2f).SetLoops(-1);
    }
}
