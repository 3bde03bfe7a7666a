/*
 * Shows the logged-in user's profile picture on start and gates the profile button behind a
 * Facebook login. When the user is not logged in, a profile click starts the Facebook login. A
 * successful result is then sent to the server login request. The server callbacks either save the
 * returned user id and load the picture, or close the loading dialog and show an error. The user
 * record that the Facebook callback stores is the one the server success handler later fills in
 * and saves.
 */
using System;
using UnityEngine;
using SimpleJSON;

public class BaseFeedTopBar : MonoBehaviour
{
    public Action jumpCallBack;

    protected UserInfo userInfo;
    public WebImage profilePicture;

    protected virtual void Start()
    {
        userInfo = LoginHelper.GetLoginUserInfo();
        DownloadProfilePicture();
    }

    protected virtual void DownloadProfilePicture()
    {
        // The picture is skipped when no user is logged in or the picture URL is empty, so a user
        // without a picture keeps the default image.
        if(userInfo != null && !string.IsNullOrEmpty(userInfo.Picture))
        {
            LoadUserInfo();
        }
    }

    protected virtual void LoadUserInfo()
    {
        profilePicture.SetWebSprite(userInfo.Picture);
    }

    public virtual bool CheckIsLogin()
    {
        if (!LoginHelper.IsLoggedIn(AuthType.Facebook))
        {
            // 弹登录
            PlatformUtils.ReportEvent("user", "fb_login", "start");
            FacebookLogin fbLogin = FacebookLogin.Instance(gameObject);
            // The lambda parameter shadows the field, so the explicit this.userInfo assignment is
            // what lets OnLoginSuccess find the user and set its Id.
            fbLogin.OnLoginSuccess = (UserInfo userInfo) =>
            {
                PlatformUtils.ReportEvent("user", "fb_login", "success");
                this.userInfo = userInfo;
                LoadingDialog.StartLoading();
                ApiUserLogin request = new ApiUserLogin(gameObject);
                request.OnSuccess = OnLoginSuccess;
                request.OnError = OnLoginError;
                request.Request(userInfo);
            };
            fbLogin.OnLoginFail = (msg) =>
            {
                PlatformUtils.ReportEvent("user", "fb_login", "fail_" + msg);
            };
            fbLogin.Login();
            // Returning false means OnProfileClick does not run jumpCallBack on this click; the
            // user has to click again once login finishes.
            return false;
        }
        return true;
    }

    /// <summary>
    /// The profile button: signs in first; once signed in it opens the user page.
    /// </summary>
    public void OnProfileClick()
    {
        if (CheckIsLogin() && jumpCallBack != null)
        {
            jumpCallBack();
        }
    }

    public void OnLoginSuccess(string data)
    {
        JSONNode json = JSON.Parse(data);
        // Needs userInfo from the Facebook callback; the id is read from the data.userId member of
        // the server's JSON reply.
        userInfo.Id = (string)(json["data"]["userId"]);
        LoginHelper.SaveUserInfo(userInfo);
        DownloadProfilePicture();

        // Closes the loading dialog opened in the Facebook success callback, on both the success
        // and the error path.
        LoadingDialog.EndLoading(false);
        PlatformUtils.ReportEvent("user", "login", "success");
    }

    public void OnLoginError(string error)
    {
        LoadingDialog.EndLoading(false);
        ErrorMsgDialog.ShowMsg("Login fail, please try again!");
        PlatformUtils.ReportEvent("user", "login", "fail");
    }
}
