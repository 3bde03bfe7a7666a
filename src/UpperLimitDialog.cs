/*
 * Limit notice that ShowDialog opens only when none is already showing. Both buttons close it, and
 * Close clears the static flag so the next call can open it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpperLimitDialog : Dialog
{
    [SerializeField] private Button closeBtn;
    [SerializeField] private Button okBtn;
    /// <summary>
    /// Shared across instances; true from ShowDialog until Close.
    /// </summary>
    private static bool isShowing;

    private void Start()
    {
        closeBtn.onClick.AddListener(Close);
        okBtn.onClick.AddListener(Close);
    }

    public static void ShowDialog()
    {
        if (!isShowing)
        {
            isShowing = true;
            DialogUtil.ShowDialog("UpperLimitDialog");
        }
    }

    public override void Close()
    {
        base.Close();
        isShowing = false;
    }
}
