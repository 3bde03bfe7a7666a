/*
 * The OK button asks the platform for notification permission, then closes.
 */
using UnityEngine;

public class NotificationGuideGiftDialog : Dialog
{
    public void OnOKButtonClicked()
    {
        PlatformUtils.RequestNotification();
        Close();
    }
}
