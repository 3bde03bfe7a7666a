/*
 * Three flags for the spin reward dialog, all false by default.
 */
using Facebook.Unity;
using UnityEngine;

public class SpinRewardDialogContext : DialogContext
{
    public bool IsGuideSpin;
    public bool DisableSpinAgain;
    public bool PopupWithAnimation;
}
