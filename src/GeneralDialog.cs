/*
 * Shows a message dialog whose title text comes from its context. Both OK and close simply close
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralDialog : Dialog<GeneralDialogContext>
{
    /// <summary>
    /// Opens the "GeneralDialog" prefab and passes the title through a new context.
    /// </summary>
    public static void ShowDialog(string title)
    {
        DialogUtil.ShowDialogWithContext<GeneralDialogContext>("GeneralDialog", new GeneralDialogContext { title =title});
    }

    [SerializeField]
    private Text title;

    [SerializeField]
    private Button okBtn;

    [SerializeField]
    private Button closeBtn;

    public override void Show()
    {
        base.Show();
        title.text = dialogContext.title;
    }

    void Start()
    {
        // Both buttons share the plain Close handler.
        okBtn.onClick.AddListener(Close);
        closeBtn.onClick.AddListener(Close);
    }
}

public class GeneralDialogContext : DialogContext
{
    public string title;
}
