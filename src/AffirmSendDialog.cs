/*
 * Runs a confirmation step before sending: ShowDialog keeps the caller's callback in a static
 * field and opens the dialog by name. Send runs that callback and closes the dialog, while the
 * close and cancel buttons only close it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AffirmSendDialog : Dialog
{
    [SerializeField]
    private Button sendBtn;
    [SerializeField]
    private Button closeBtn;
    [SerializeField]
    private Button cancelBtn;

    /// <summary>
    /// Static, so each ShowDialog call replaces the callback of any earlier one.
    /// </summary>
    private static Action OnCompleted;

    public static void ShowDialog(Action onCompleted)
    {
        OnCompleted = onCompleted;
        DialogUtil.ShowDialog(nameof(AffirmSendDialog));
    }

    private void Start()
    {
        sendBtn.onClick.AddListener(OnSendClick);
        closeBtn.onClick.AddListener(OnCloseClick);
        cancelBtn.onClick.AddListener(OnCancelClick);
    }

    private void OnSendClick()
    {
        // When the stored callback is null, Send leaves the dialog open.
        if(OnCompleted != null)
        {
            OnCompleted();
            Close();
        }     
    }

    private void OnCloseClick()
    {
        Close();
    }

    private void OnCancelClick()
    {
        Close();
    }
}
