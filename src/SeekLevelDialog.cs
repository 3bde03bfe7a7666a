/*
 * Dialog with a text field. Enter passes the typed text to the photo battle navigation, and close
 * dismisses the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeekLevelDialog : Dialog
{
    [SerializeField]
    private Button enterBtn;
    [SerializeField]
    private Button closeBtn;
    [SerializeField]
    private InputField inputField;


    public static void ShowDialog()
    {
        DialogUtil.ShowDialog("SeekLevelDialog");
    }

    void Start()
    {
        enterBtn.onClick.AddListener(EnterOnClickEvent);
        closeBtn.onClick.AddListener(CloseOnClickEvent);
    }

    public void EnterOnClickEvent()
    {
        // The text is passed as is, even when empty, together with this dialog. Enter does not
        // close the dialog here.
        SceneNavigator.GotoPhotoBattle(inputField.text, this);
    }

    private void CloseOnClickEvent()
    {
        Close();
    }
}
