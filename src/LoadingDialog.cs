/*
 * Shows the "LoadingPanel" dialog in two ways. ShowDialog closes itself after a delay and then
 * runs a callback. StartLoading and EndLoading share one static instance: repeated starts are
 * ignored, and an end with nothing open does nothing.
 */
using System.Collections;
using UnityEngine;

public class LoadingDialog : Dialog
{
    /// <summary>
    /// The instance opened by StartLoading. Null means nothing is open; ShowDialog never sets it.
    /// </summary>
    private static LoadingDialog loadingPanel = null;
    public static void ShowDialog(float dismissTime,System.Action dismissCallback)
    {
        LoadingDialog loadingDialog = (LoadingDialog)DialogUtil.ShowDialog("LoadingPanel");
        loadingDialog.StartAutoDismiss(dismissTime,dismissCallback);
    }

    private void StartAutoDismiss(float dismissTime, System.Action dismissCallback)
    {
        StartCoroutine(AutoDismiss(dismissTime,dismissCallback));
    }

    IEnumerator AutoDismiss(float dismissTime, System.Action dismissCallback)
    {
        yield return new WaitForSeconds(dismissTime);
        Close();
        // The callback runs after Close, and a null callback is skipped.
        dismissCallback?.Invoke();
    }

    public static void StartLoading()
    {
        if (loadingPanel != null) return;
        loadingPanel = (LoadingDialog)DialogUtil.ShowDialog("LoadingPanel");
    }

    public static void EndLoading(bool atOnce = false)
    {
        if (loadingPanel != null)
        {
            if (atOnce)
            {
                // atOnce destroys the object immediately instead of going through the dialog's
                // Close path.
                Destroy(loadingPanel.gameObject);
                loadingPanel = null;
            }
            else
            {
                loadingPanel.Close();
                loadingPanel = null;
            }
        }
    }

    protected override bool HandleBackEvent()
    {
        // Does nothing but return true, the same value FailureDialog returns after handling back.
        return true;
    }
}
