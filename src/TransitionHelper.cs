using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Changes scenes. With fade, a black cover over everything fades out over PageTransitionDuration
/// after the new scene is loaded; the game screens wait that long before taking input. The cover
/// never catches taps.
/// </summary>
public class TransitionHelper : MonoSingleton<TransitionHelper>
{
    public static float PageTransitionDuration = 0.5f;

    private CanvasGroup cover;
    private Tween fadeTween;

    private void Awake()
    {
        Canvas canvas = gameObject.AddComponent<Canvas>();
        canvas.sortingOrder = 1000;
        Image image = gameObject.AddComponent<Image>();
        image.color = Color.black;
        image.raycastTarget = false;
        cover = gameObject.AddComponent<CanvasGroup>();
        cover.alpha = 0;
        cover.blocksRaycasts = false;
    }

    public void DoTransition(string sceneName, bool fade)
    {
        SceneManager.LoadScene(sceneName);
        if (fade)
        {
            FadeIn();
        }
    }

    /// <summary>
    /// Entering a level: the same change of scene.
    /// </summary>
    public void DoTransitionForLevel(string sceneName, bool fade)
    {
        DoTransition(sceneName, fade);
    }

    private void FadeIn()
    {
        if (fadeTween != null)
        {
            fadeTween.Kill();
        }
        cover.alpha = 1;
        // Real time, so the fade also ends while the game is paused with timeScale 0.
        // The game on the new screen starts once the cover is gone.
        fadeTween = cover.DOFade(0, PageTransitionDuration).SetUpdate(true).OnComplete(() =>
        {
            GameEvents.GameStartEvent.Invoke();
        });
    }
}
