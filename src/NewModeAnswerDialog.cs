/*
 * Shows a level's answer walkthrough. Show instantiates the context's answer prefab under
 * answerContainer, keeps its AnswerController, resets stepIndex and calls SetAnswerText. Each next
 * click asks the controller to advance. Only when it agrees does stepIndex move to the next entry
 * of LevelInfo.AnswerText, after which the option text and buttons are refreshed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 回答详情页面
/// </summary>
public class NewModeAnswerDialog : Dialog<NewModeAnswerDialogContext>
{
    public RectTransform answerContainer;//回答的容器
    public GameObject answerButton;//点击按钮
    public GameObject answerButton_2;
    public GameObject nextBtn;//下一步按钮
    public Text answerText;// 选项文本
    private AnswerController answerController;
    
    /// <summary>
    /// Index into LevelInfo.AnswerText of the text now shown; reset to 0 on each Show.
    /// </summary>
    private int stepIndex ;

    public override void Show()
    {
        
        base.Show();
        if (dialogContext.AnswerPrefab != null)
        {
            GameObject answerObj = Instantiate(dialogContext.AnswerPrefab, answerContainer);
            if (answerObj != null)
            {
                answerController = answerObj.GetComponent<AnswerController>();
            }
        }
        
        stepIndex = 0;
        SetAnswerText();
    }


    /// <summary>
    /// Shows the text at stepIndex together with both answer buttons and the next button; when
    /// AnswerText is null or empty, or stepIndex is past its end, all three controls are hidden
    /// instead.
    /// </summary>
    public void SetAnswerText()
    {
        if (dialogContext.LevelInfo.AnswerText != null&&dialogContext.LevelInfo.AnswerText.Length > 0)
        {
            if (stepIndex < dialogContext.LevelInfo.AnswerText.Length)
            {
                answerButton.SetActive(true);
                answerButton_2.SetActive(true);
                answerText.text = dialogContext.LevelInfo.AnswerText[stepIndex];
                nextBtn.SetActive(true);
            }
            else
            {
                answerButton.SetActive(false);
                answerButton_2.SetActive(false);
                nextBtn.SetActive(false);
            }
        }
        else
        {
            answerButton.SetActive(false);
            answerButton_2.SetActive(false);
            nextBtn.SetActive(false);
        }
    }

    protected override float GetBackgroundAlpha()
    {
        return 0.6f;
    }

    public void OnNextClick()
    {
        if (answerController != null)
        {
            if (answerController.nextAnswer())
            {
                stepIndex++;
                // Wraps back to the first text, e.g. with three texts index 2 becomes 3 and then
                // 0.
                if (stepIndex >= dialogContext.LevelInfo.AnswerText.Length)
                {
                    stepIndex = 0;
                }
                SetAnswerText();
            }
        }
    }

    public void OnCloseClick()
    {
        Close();
    }

    protected override bool HandleBackEvent()
    {
        Close();
        return true;
    }
}
