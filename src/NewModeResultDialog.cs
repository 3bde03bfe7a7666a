/*
 * Shows the win or fail result of a hidden level and routes the player onward. Show hides the
 * buttons first. A win or a later failure then types a message and fades its buttons in when
 * typing ends, while a first failure fades in only the large retry and cancel buttons after
 * btnDelay. The global Reg.isNewModePlayFirstFail flag links attempts: retrying after a loss
 * clears it, so the next loss shows the answer and retry buttons, and leaving for the chapter list
 * sets it again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class NewModeResultDialog : Dialog<NewModeResultDialogContext>
{
    public Button topRetryBtn;
    public Button retryBtn;
    public Button largeRetryBtn;
    public Button continueBtn;
    public Button answerBtn;
    public Button cancleBtn;


    private NewModeLevelInfo levelInfo;
    private GameObject answerPrefab;

    private float btnDelay = 0.6f;
    public Text titleText;
    public Text messageText;
    public Image messageContainer;
    public Image panelImage;
    public Sprite correctPanelSprite;
    public Sprite wrongPanelSprite;


    public override void Show()
    {
        base.Show();

        // Alpha 0 hides the buttons until PlayFadeAndScaleAnim fades them in; topRetryBtn is not
        // reset here, so on a win it is visible at once.
        CustomUtil.SetGroupAlpha(retryBtn.gameObject, 0);
        CustomUtil.SetGroupAlpha(continueBtn.gameObject, 0);
        CustomUtil.SetGroupAlpha(answerBtn.gameObject, 0);
        CustomUtil.SetGroupAlpha(cancleBtn.gameObject, 0);
        CustomUtil.SetGroupAlpha(largeRetryBtn.gameObject, 0);
        // Exact 3:4 portrait screens, e.g. 1536 by 2048, get the panel moved to y 180 and scaled
        // to 0.9.
        if (((float)Screen.width) / ((float)Screen.height) == 0.75f)
        {
            panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(panel.GetComponent<RectTransform>().anchoredPosition.x, 180);
            panel.transform.localScale= new Vector3(0.9f, 0.9f, 0.9f);
        }

        if (dialogContext != null)
        {
            levelInfo = dialogContext.LevelInfo;
        }
        // The answer prefab is fetched here so that OnAnswerClick can pass it to
        // NewModeAnswerDialog.
        answerPrefab  = StoryAssetsManager.Instance.GetAnswerPrefab(levelInfo.Id);

        if (dialogContext.IsWin)
        {
            ShowWinUI();
            FirebaseAnalyticsUtil.recordUserBehavior("Fd4_level_win_show");
        }
        else
        {
            ShowFailUI();
            FirebaseAnalyticsUtil.recordUserBehavior("Fd4_level_fail_show");
        }


    }

    private void ShowWinUI()
    {
        answerBtn.gameObject.SetActive(true);
        continueBtn.gameObject.SetActive(true);
        topRetryBtn.gameObject.SetActive(true);

        retryBtn.gameObject.SetActive(false);
        largeRetryBtn.gameObject.SetActive(false);

        cancleBtn.gameObject.SetActive(false);

        titleText.text = "CORRECT ANSWER";
        panelImage.sprite = correctPanelSprite;

        ShowMessageAnim();
    }

    private void ShowFailUI()
    {
        Debug.LogError("ShowFailUI IsFirstFailure:" + dialogContext.IsFirstFailure);
        titleText.text = "WRONG ANSWER";

        continueBtn.gameObject.SetActive(false);
        topRetryBtn.gameObject.SetActive(false);
        cancleBtn.gameObject.SetActive(true);
        panelImage.sprite = wrongPanelSprite;

        // A first failure shows only large retry and cancel; later failures add the message, the
        // answer button and the small retry button.
        answerBtn.gameObject.SetActive(!dialogContext.IsFirstFailure);
        largeRetryBtn.gameObject.SetActive(dialogContext.IsFirstFailure);
        retryBtn.gameObject.SetActive(!dialogContext.IsFirstFailure);
        messageContainer.gameObject.SetActive(!dialogContext.IsFirstFailure);

        
        if (dialogContext.IsFirstFailure)
        {

            PlayFadeAndScaleAnim(largeRetryBtn.gameObject, btnDelay);
            PlayFadeAndScaleAnim(cancleBtn.gameObject, btnDelay);
        }
        else
        {
            ShowMessageAnim();
        }

    }

    private void ShowMessageAnim()
    {
        Sequence messageSequ = DOTween.Sequence();
        // Types the message over 2.5 seconds; the button fade-ins in ShowButtonAnim start only
        // when it completes.
        messageSequ.Append(messageText.DOText("Next Hiddent Level in next chapter", 2.5f));
        messageSequ.OnComplete(() => {
            ShowButtonAnim();
        });
    }

    private void ShowButtonAnim()
    {
        if (dialogContext.IsWin)
        {
            PlayFadeAndScaleAnim(answerBtn.gameObject, 0);
            PlayFadeAndScaleAnim(continueBtn.gameObject, 0);
        }
        else
        {
            if (!dialogContext.IsFirstFailure)
            {
                PlayFadeAndScaleAnim(retryBtn.gameObject, 0);
                PlayFadeAndScaleAnim(answerBtn.gameObject, 0);
                PlayFadeAndScaleAnim(cancleBtn.gameObject, 0);
            }
        }
    }

    /// <summary>
    /// Scales the button from zero to one while fading its group to full alpha, both over 0.5
    /// seconds after delay. SetUpdate(true) runs this on unscaled time, so it plays even when
    /// Time.timeScale is 0.
    /// </summary>
    private void PlayFadeAndScaleAnim(GameObject button,float delay)
    {
        button.transform.localScale = Vector3.zero;
        Sequence sequ = DOTween.Sequence();
        sequ.Join(CustomUtil.DoGroupFade(button, 1f, 0.5F).SetDelay(delay));
        sequ.Join(button.transform.DOScale(Vector3.one, 0.5F).SetDelay(delay));
        sequ.SetUpdate(true);
    }

    /// <summary>
    /// 当显示结果的时候（成功&失败）捕获返回键，跳转到选择故事页面。
    /// </summary>
    /// <returns></returns>
    protected override bool HandleBackEvent()
    {
        // The back key leaves to the chapter list like the back button, but sends no analytics
        // event.
        OnNextLevel();
        return true;
    }

    /// <summary>
    /// 跳转到选择故事页面
    /// </summary>
    public void OnBackBtnClicked()
    {
        OnNextLevel();
        if (dialogContext.IsWin)
        {
            FirebaseAnalyticsUtil.recordUserBehavior("Fd4_level_win_back");
        }
        else
        {
            FirebaseAnalyticsUtil.recordUserBehavior("Fd4_level_fail_back");
        }
    }

    public void OnContinueClicked()
    {
        OnNextLevel();
        FirebaseAnalyticsUtil.recordUserBehavior("Fd4_level_win_continue");
    }

    public void OnTopRetryBtnClicked()
    {
        OnRetry();
        FirebaseAnalyticsUtil.recordUserBehavior("Fd4_level_win_retry");
    }



    public void OnNextLevel()
    {
        SoundManager.ClickSound();
        SceneNavigator.GotoChapterList(true);
        // Setting the flag back to true makes the next level's first loss show the first-failure
        // layout again.
        if (!Reg.isNewModePlayFirstFail)
        {
            Reg.isNewModePlayFirstFail = true;
        } 
        // Level progress is recorded before closing on each exit path: back key, back, continue
        // and give up.
        LevelManager.Instance.RecordNewModeLevel();
        Close();
    }

    public void OnRertyBtnClicked()
    {
        OnRetry();
        FirebaseAnalyticsUtil.recordUserBehavior("Fd4_level_fail_retry");
    }
    public void OnGiveupBtnClicked()
    {
        OnNextLevel();
        FirebaseAnalyticsUtil.recordUserBehavior("Fd4_level_fail_giveup");

    }
    public void OnRetry()
    {
        SoundManager.ClickSound();
        SceneNavigator.GotoHiddenLevel();
        // Only a loss clears the flag, so a loss on the retried level shows answer and retry;
        // retrying after a win leaves the flag as it was.
        if (dialogContext != null && !dialogContext.IsWin)
        {
            if (Reg.isNewModePlayFirstFail)
            {
                Reg.isNewModePlayFirstFail = false;
            }
        }

    }

    public void OnAnswerClick()
    {
        SoundManager.ClickSound();
        DialogUtil.ShowDialogWithContext<NewModeAnswerDialogContext>("NewModeAnswerDialog", new NewModeAnswerDialogContext(levelInfo, answerPrefab));
        if (dialogContext.IsWin)
        {
            FirebaseAnalyticsUtil.recordUserBehavior("Fd4_level_win_answer");
        }
        else
        {
            FirebaseAnalyticsUtil.recordUserBehavior("Fd4_level_fail_answer");
        }
    }




}
