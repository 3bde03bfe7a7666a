/*
 * Sets up the shared dialog framework. Each Dialog is pushed onto a static stack when shown, with
 * a background fade and a slide-up panel animation. Close plays the reverse animation, removes the
 * dialog from the stack, runs the callback and destroys the object. TryCloseDialog and
 * GamePausedByDialog look only at the topmost live dialog. DialogUtil loads a named prefab from
 * Resources, clones it and shows it, setting the context first when one is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DialogContext
{
    /// <summary>
    /// Can be set only through the constructor or by subclasses.
    /// </summary>
    public string From { get; protected set; }
    public DialogContext(string from = null)
    {
        From = from;
    }
}

public class Dialog : MonoBehaviour
{

    [SerializeField]
    public Image background;
    [SerializeField]
    public GameObject panel;
    [SerializeField]
    public bool IsWithAnim = true;

    /// <summary>
    /// Shared by all dialogs, with the most recently shown one on top. Destroyed dialogs compare
    /// equal to null under Unity's ==, so the readers first pop those dead entries.
    /// </summary>
    private static Stack<Dialog> dialogs = new Stack<Dialog>();
    private float moveHeight;


    /// <summary>
    /// Returns false only when no live dialog remains. Otherwise the top dialog either handles the
    /// back event itself or is popped and closed, and the method returns true in both cases.
    /// </summary>
    public static bool TryCloseDialog()
    {
        while (dialogs.Count > 0 && dialogs.Peek() == null)
        {
            dialogs.Pop();
        }

        if (dialogs.Count == 0)
        {
            return false;
        }

        Dialog dialog = dialogs.Peek();

        if (null != dialog)
        {
            if (dialog.HandleBackEvent())
            {
                return true;
            }
            // The dialog is popped before Close, so a second back press during the close animation
            // reaches the next dialog. Close's own pop loop then finds nothing left to remove.
            dialogs.Pop();
            dialog.Close();
        }

        return true;
    }

    public static bool GamePausedByDialog()
    {
        while (dialogs.Count > 0 && dialogs.Peek() == null)
        {
            dialogs.Pop();
        }

        if (dialogs.Count == 0)
        {
            return false;
        }

        Dialog dialog = dialogs.Peek();
        return null != dialog && dialog.ShouldPauseGame();
    }

    /// <summary>
    /// Does not prune dead entries, so destroyed dialogs still on the stack count as showing.
    /// </summary>
    public static bool HasDialogShowing() {
        if (dialogs == null || dialogs.Count == 0) {
            return false;
        } else {
            return dialogs.Count > 0;
        }
    }

    /// <summary>
    /// Only empties the stack and neither closes nor destroys the dialogs.
    /// </summary>
    public static void ClearAllDialogs() {
        dialogs.Clear();
    }

    protected virtual bool ShouldPauseGame()
    {
        return false;
    }

    public virtual void Show()
    {
        Show(null);
    }

    public virtual void Show(System.Action onComplete)
    {
        Show(onComplete,0);
    }

    public virtual void Show(System.Action onComplete,float delay)
    {
        SoundManager.ClickSound();

        // Needs a Canvas on the same object, and it is drawn on the "Dialog" sorting layer.
        Canvas canvas = GetComponent<Canvas>();
        canvas.worldCamera = Camera.main;
        canvas.sortingLayerName = "Dialog";

        // The dialog is pushed before the animation starts, so it is the top dialog at once.
        dialogs.Push(this);
        PlayStartAnim(onComplete,delay);
    }

    public virtual void Close()
    {
        Close(null);
    }

    public virtual void Close(Action onComplete)
    {
        SoundManager.ClickSound();

        PlayCloseAnim(() =>
        {
            // Pops entries down to and including this dialog, so any dialogs above it leave the
            // stack too, without being closed. Until the close animation ends, the dialog stays on
            // the stack.
            while (dialogs.Count > 0 && dialogs.Contains(this))
            {
                var pop = dialogs.Pop();
                if (pop == this)
                {
                    break;
                }
            }

            if (onComplete != null)
            {
                onComplete();
            }
            Destroy(this.gameObject);
        });
    }

    protected virtual bool HandleBackEvent()
    {
        return false;
    }

    #region Anim
    void PlayStartAnim(System.Action onComplete,float delay)
    {
        UnityUtil.SetAlpha(background,0);
        if (IsWithAnim)
        {
            // CalculateMoveHeight also caches the distance in the field, so the slide-up reads the
            // same value through this.moveHeight.
            float moveHeight = CalculateMoveHeight();
            RectTransform panelRectTransform = panel.GetComponent<RectTransform>();
            panelRectTransform.anchoredPosition = panelRectTransform.anchoredPosition - new Vector2(0, moveHeight);
        }
        if (delay <= 0)
        {
            SlideUpPanel(this.moveHeight, onComplete);
        }
        else
        {
            Timer.ScheduleRealtime(delay, () => {
                SlideUpPanel(this.moveHeight, onComplete);
            }, this);
        }
    }

    void PlayCloseAnim(System.Action onComplete)
    {
        SlideDownPanel(-CalculateMoveHeight(), onComplete);
    }

    /// <summary>
    /// Computes the distance once and keeps it while it is nonzero. For example, a reference screen
    /// height of 1920 and a panel 800 high give 960 + 400 + 100 = 1460.
    /// </summary>
    private float CalculateMoveHeight() 
    {
        if(moveHeight == 0)
        {
            RectTransform panelRectTransform = panel.GetComponent<RectTransform>();
            float heightOfPanel = panelRectTransform.rect.height;

            float referenceScreenHeight = ScreenSize.GetHeight(gameObject.GetComponent<UnityEngine.UI.CanvasScaler>());
            float halfScreenHeight = referenceScreenHeight / 2;
            float halfPanelHeight = heightOfPanel / 2;
            moveHeight = halfScreenHeight + halfPanelHeight + 100;
        }
        return moveHeight;
    }

    private void SlideUpPanel(float moveHeight,Action onComplete)
    {
        RectTransform panelRectTransform = panel.GetComponent<RectTransform>();
        Sequence sequence = DOTween.Sequence();
        sequence.SetUpdate(true);     // 无法时间缩放
        // The background fades over 0.6 s while the panel rises over 0.5 s at the same time, and
        // onComplete waits for both to finish.
        sequence.Append(background.DOFade(GetBackgroundAlpha(), 0.6f));
        
        if (IsWithAnim)
        {
            sequence.Join(panelRectTransform.DOAnchorPosY(panelRectTransform.anchoredPosition.y + moveHeight, 0.5f, false)
                .SetEase(Ease.OutBack));
        }
        if(onComplete != null)
            sequence.OnComplete(() => {
                onComplete();
            });
    }

    protected virtual float GetBackgroundAlpha() {
        return 0.86F;
    }
    private void SlideDownPanel(float moveHeight,Action onComplete)
    {
        RectTransform panelRectTransform = panel.GetComponent<RectTransform>();
        Sequence sequence = DOTween.Sequence();
        sequence.SetUpdate(true);     // 无法时间缩放
        sequence.Append(background.DOFade(0, 0.6f));
        
        if (IsWithAnim)
        {
            // The panel drops over 0.36 s but the fade lasts 0.6 s, so destruction waits for the
            // fade.
            sequence.Join(panelRectTransform.DOAnchorPosY(panelRectTransform.anchoredPosition.y + moveHeight, 0.36f, false)
                .SetEase(Ease.InBack)); 
        }
        if(onComplete != null)
            sequence.OnComplete(() => {
                onComplete();
            });
    }
    #endregion
}

/// <summary>
/// Opens dialogs by name: the prefab at Resources path Dialogs/&lt;name&gt; is cloned into the scene
/// and shown.
/// </summary>
public static class DialogUtil
{
    /// <summary>
    /// The name must match a prefab with a Dialog component under Resources/Dialogs.
    /// </summary>
    public static Dialog ShowDialog(string name)
    {
        Dialog dialog = CreateDialog(name);
        dialog.Show();
        return dialog;
    }

    /// <summary>
    /// The context is set before Show, so Show can read it; the dialog must be a Dialog&lt;T&gt;.
    /// </summary>
    public static Dialog ShowDialogWithContext<T>(string name, T context)
    {
        Dialog dialog = CreateDialog(name);
        ((Dialog<T>)dialog).SetContext(context);
        dialog.Show();
        return dialog;
    }

    private static Dialog CreateDialog(string name)
    {
        // If no prefab is found, Load returns null and Instantiate then fails.
        Dialog prefab = Resources.Load<Dialog>("Dialogs/" + name);
        return UnityEngine.Object.Instantiate(prefab);
    }
}
