/*
 * Shows one shared loading panel with a title and a bar that slides across in a loop, and hides it
 * again. StartLoading opens the panel and keeps it in a static field, and EndLoading either
 * destroys it at once or closes it. Show reads the bar sizes, and Update then moves the progress
 * strip every frame. PlayGoneAnim fades the title and bar out, waiting until the panel has been up
 * for at least half a second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelTransitionDialog : Dialog<LevelTransitionContext>
{
    /// <summary>
    /// Holds the one panel that is up. StartLoading sets it and EndLoading clears it.
    /// </summary>
    private static LevelTransitionDialog loadingPanel;
    public GameObject progressBar;
    public GameObject progress;
    public Text title;
    public float speed = 500f;
    private float progressBarWidth;
    private float progressWidth;
    private RectTransform progressTransform;
    private float progressPosX;
    private float progressAnimWidth;
    private float transitionStartTime;

    public static void StartLoading(string title)
    {
        // A second StartLoading call while a panel is up does nothing, so the first title stays.
        if (loadingPanel != null)
        {
            return;
        }
        string name = "LevelTransitionDialog";

        LevelTransitionContext context = new LevelTransitionContext() { Title = title };

        loadingPanel = (LevelTransitionDialog)DialogUtil.ShowDialogWithContext<LevelTransitionContext>(name, context);
    }

    public static void EndLoading(bool atOnce = false)
    {
        if (loadingPanel != null)
        {
            if (atOnce)
            {
                Destroy(loadingPanel.gameObject);
                loadingPanel = null;
            }
            else
            {
                // The empty callback means nothing runs once the close has finished.
                loadingPanel.Close(() =>
                    {
                    }
                );
                // The field is cleared at once, not when the close ends, so StartLoading can open
                // a new panel while the old one is still closing.
                loadingPanel = null;
            }
        }
    }

    protected override bool HandleBackEvent()
    {
        return true;
    }

    public override void Show()
    {
        base.Show();
        
        transitionStartTime = Time.realtimeSinceStartup;

        this.progressBarWidth = this.progressBar.GetComponent<RectTransform>().sizeDelta.x;
        this.progressTransform = this.progress.GetComponent<RectTransform>();
        // The strip counts as three times its own width when the travel range is set.
        this.progressWidth = this.progressTransform.sizeDelta.x * 3;

        // For example, a bar 600 wide and a strip 100 wide give 600/2 + 300/2 = 450, so the strip
        // moves from x −450 to 450.
        this.progressAnimWidth = GetProgressAnimWidth();
        this.progressPosX = -this.progressAnimWidth;

        title.text = dialogContext.Title;
    }

    private void Update()
    {
        // Time.deltaTime is scaled, so the slide slows or stops with Time.timeScale. The start
        // time above uses real time.
        progressPosX += this.speed * Time.deltaTime;

        // Past the right end, the strip jumps back to the left start. At speed 500 and range ±450,
        // one sweep takes 1.8 s.
        if (this.progressPosX > this.progressAnimWidth)
        {
            this.progressPosX = -this.progressAnimWidth;
        }

        this.progressTransform.anchoredPosition = new Vector2(this.progressPosX, this.progressTransform.anchoredPosition.y);
    }

    private float GetProgressAnimWidth()
    {
        return (this.progressBarWidth / 2 + this.progressWidth / 2);
    }

    public void PlayGoneAnim(System.Action onComplete)
    {
        // The panel stays up at least as long as the fade. Shown 0.2 s ago means the fade begins
        // 0.3 s from now; shown longer, it begins at once.
        float duration = 0.5f;
        float animStartDelta = duration - (Time.realtimeSinceStartup - transitionStartTime);
        
        if (animStartDelta > 0f)
        {
            // The title slides to x 1100 in about 0.33 s (duration / 1.5), while both fades take
            // the full 0.5 s.
            Timer.Schedule(animStartDelta, () => 
                DOTween.Sequence().
                       Append(title.DOFade(0f, duration)).
                       Join(title.GetComponent<RectTransform>().DOAnchorPosX(1100, duration / 1.5f).SetEase(Ease.InOutFlash)).
                       // Following singular tweens will start at the same time as previous ones:
                       Join(CustomUtil.DoGroupFade(progressBar, 0, duration)).
                       OnComplete(() => 
                           {
                               // A null onComplete is allowed and is skipped.
                               if (onComplete != null) onComplete();
                           }), this);
        }
        else
        {
            // This is the same sequence, started at once.
            DOTween.Sequence().
                    Append(title.DOFade(0f, duration)).
                    Join(title.GetComponent<RectTransform>().DOAnchorPosX(1100, duration / 1.5f).SetEase(Ease.InOutFlash)).
                    // Following singular tweens will start at the same time as previous ones:
                    Join(CustomUtil.DoGroupFade(progressBar, 0, duration)).
                    OnComplete(() => 
                        {
                            if (onComplete != null) onComplete();
                        });
        }
    }
}
