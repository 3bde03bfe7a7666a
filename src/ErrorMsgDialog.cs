/*
 * ShowMsg wraps the message in a context and opens the dialog through DialogUtil; Show then puts
 * that message into the text, and the close button, wired in Start, closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ErrorMsgDialogContext : DialogContext
{
    public string Msg { get; set; }
}

/// <summary>
/// Shows an error message with a close button.
/// </summary>
public class ErrorMsgDialog : Dialog<ErrorMsgDialogContext>
{
    [SerializeField]
    private Text msgText;
    [SerializeField]
    private Button closeBtn;

    public static void ShowMsg(string msg)
    {
        DialogUtil.ShowDialogWithContext(nameof(ErrorMsgDialog), new ErrorMsgDialogContext { Msg = msg });
    }

    private void Start()
    {
        closeBtn.onClick.AddListener(OnCloseClick);
    }

    public override void Show()
    {
        base.Show();
        // Needs the context to be set before Show runs, as ShowMsg does through DialogUtil.
        msgText.text = dialogContext.Msg;
    }

    private void OnCloseClick()
    {
        Close();
    }
}
