/*
 * Runs a two-step level editor: step 1 chooses a photo and step 2 marks the differences. Other
 * code switches steps through the static setStepInfo delegate. The send button appears at step 2,
 * and its sprite shows whether any answers exist. Sending needs at least one answer and asks for
 * confirmation through AffirmSendDialog, whose callback saves the game area.
 */
using VELDAVEL.PhotoEditor;
using UnityEngine;
using UnityEngine.UI;

public class PhotoEditorController : BaseController
{
    /// <summary>
    /// Static, and OnDestroy sets it to null, which drops every subscriber.
    /// </summary>
    public static System.Action<int> setStepInfo;

    [SerializeField]
    private PhotoEditorGameArea photoEditorGameArea;

    [SerializeField]
    private Button sendBtn;

    [SerializeField]
    private Text stepNum;
    [SerializeField]
    private Text stepInfo;

    [SerializeField]
    private Sprite sendEnableSprite;

    [SerializeField]
    private AnswerBuild answerBuild;

    private string[] stepNums;
    private string[] stepInfos;

    private Sprite sendStartSprite;

    // Use this for initialization
    void Start()
    {
        stepNums = new string[2] { "STEP 1", "STEP 2" };
        stepInfos = new string[2] { "CHOOSE PHOTO", "MARK THE DIFFERENCES" };

        stepNum.text = stepNums[0];
        stepInfo.text = stepInfos[0];
        sendBtn.gameObject.SetActive(false);

        // Keeps the original sprite so it can be restored once every answer is removed.
        sendStartSprite = sendBtn.image.sprite;

        sendBtn.onClick.AddListener(OnSendClick);
        setStepInfo += SetStepInfo;
        GameEvents.AnswerBuildEvent.AddListener(ShowSendBtn);
        GameEvents.AnswerRemoveEvent.AddListener(OnAnswerRemoved);
    }

    private void OnDestroy()
    {
        setStepInfo = null;
        GameEvents.AnswerBuildEvent.RemoveListener(ShowSendBtn);
        GameEvents.AnswerRemoveEvent.RemoveListener(OnAnswerRemoved);
    }

    /// <summary>
    /// 完成图就绪准备发送
    /// </summary>
    public void OnSendClick()
    {
        // With no answers, a message is shown instead of the confirmation.
        if(answerBuild.answers.Count <= 0)
        {
            GeneralDialog.ShowDialog("Please mark the differences before saving levels");
        }
        else
        {
            AffirmSendDialog.ShowDialog(() => {
                photoEditorGameArea.Save();
            });
        }
    }

    protected override bool HandleBackEvent()
    {
        OnBackClick();
        return true;
    }

    public void OnBackClick()
    {
        SceneNavigator.GotoBattleMain();
    }

    #region JSBRIDGE
    /// <summary>
    /// Receives a compressed image path as a string and broadcasts it through ImageCompressedEvent.
    /// </summary>
    public void OnCompressed(string path)
    {
        GameEvents.ImageCompressedEvent.Invoke(path);
    }
    #endregion


    /// <summary>
    /// Any built answer switches to the enabled sprite, and the point is ignored.
    /// </summary>
    void ShowSendBtn(Vector2 point)
    {
        sendBtn.image.sprite = sendEnableSprite;
    }

    void OnAnswerRemoved(int index)
    {
        if(answerBuild.answers.Count <= 0)
        {
            sendBtn.image.sprite = sendStartSprite;
        }
    }

    void SetStepInfo(int index)
    {
        if (CustomUtil.InBetween(index, 0, stepInfos.Length))
        {
            stepInfo.text = stepInfos[index];
            stepNum.text = stepNums[index];
        }
        // Step index 1 shows the send button, and this class never hides it again.
        if(index == 1)
        {
            sendBtn.gameObject.SetActive(true);
        }
    }
}
