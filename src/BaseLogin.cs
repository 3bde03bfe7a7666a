using System;
using UnityEngine;

/// <summary>
/// A third-party sign-in. The subclass fills userInfo with the signed-in profile and reports the
/// result through NotifySuccess or NotifyError.
/// </summary>
public abstract class BaseLogin : MonoBehaviour
{
    public Action<UserInfo> OnLoginSuccess { get; set; }
    public Action<string> OnLoginFail { get; set; }

    protected UserInfo userInfo;

    public abstract void Login();

    public abstract void Logout();

    protected void NotifySuccess()
    {
        if (OnLoginSuccess != null)
        {
            OnLoginSuccess(userInfo);
        }
    }

    protected void NotifyError(string error)
    {
        if (OnLoginFail != null)
        {
            OnLoginFail(error);
        }
    }
}
