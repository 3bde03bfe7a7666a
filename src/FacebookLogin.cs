/*
 * Drives Facebook sign-in and turns the Graph profile into a UserInfo. Login initialises the SDK
 * if needed; OnInited then fires OnInitialized and asks for read permissions. A successful login
 * leads to a profile request, and HandleProfile stores the result in userInfo and calls
 * NotifySuccess. Each step that fails calls NotifyError instead. Logout likewise initialises the
 * SDK first when needed.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// FB登录
/// </summary>
public class FacebookLogin : BaseLogin
{
    public Action OnInitialized { get; set; }

    /// <summary>
    /// 获得实例
    /// </summary>
    /// <returns>The instance.</returns>
    /// <param name="gameObject">Game object.</param>
    public static FacebookLogin Instance(GameObject gameObject)
    {
        // Each call adds a new FacebookLogin component to the given object.
        return gameObject.AddComponent<FacebookLogin>();
    }

    public override void Login()
    {
        // When the SDK is already initialised there is no init callback, so ActivateApp and
        // OnInited are called here directly.
        if (!FB.IsInitialized) FB.Init(FBInitCallback, OnHideUnity);
        else { FB.ActivateApp(); OnInited(); }
    }

    public override void Logout()
    {
        if (!FB.IsInitialized)
        {
            // Logging out needs an initialised SDK, so the logout runs inside the init callback.
            FB.Init(
                    delegate 
                    {
                        FB.ActivateApp();
                        FB.LogOut();
                    },
                    OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
            FB.LogOut();
        }
    }

    /// <summary>
    /// FB初始化回调
    /// </summary>
    private void FBInitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            OnInited();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
            NotifyError("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        // The SDK reports the game as hidden while its own UI is in front; time scale is set to 0
        // then and restored to 1 when the game is shown again.
        if (!isGameShown)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    public void OnInited()
    {
        if (OnInitialized != null)
        {
            // Runs before the login prompt is requested.
            OnInitialized();
        }
        DoLogin();
    }

    public void OnInitFail()
    {
        Debug.Log("FB init fail!");
    }

    private void DoLogin()
    {
        if (FB.IsInitialized)
        {
            List<string> permissions = new List<string>() { "public_profile", "email" };
            FB.LogInWithReadPermissions(permissions, AuthCallback);
        }
        else
        {
            string error = "Facebook SDK is not inited yet!";
            Debug.Log(error);
            NotifyError(error);
        }
    }

    private void AuthCallback(ILoginResult result)
    {
        // Success is judged by the SDK's logged-in state, not by the result object, so any outcome
        // that is not logged in is reported as a cancel.
        if (FB.IsLoggedIn)
        {
            Debug.Log(AccessToken.CurrentAccessToken.UserId);
            RequestProfile();
        }
        else
        {
            string error = "User cancelled login";
            Debug.Log(error);
            NotifyError(error);
        }
    }

    private void RequestProfile()
    {
        // The loading dialog started here is ended in HandleProfile on both success and error.
        LoadingDialog.StartLoading();
        FB.API("/me?fields=id,first_name,last_name,name,email,picture", HttpMethod.GET, HandleProfile, new Dictionary<string, string>());
    }

    private void RequestProfilePic()
    {
        FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, HandleProfilePic, null);
    }

    private void HandleProfile(IResult result)
    {
        if (result != null && string.IsNullOrEmpty(result.Error))
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            IDictionary<string, object> profile = result.ResultDictionary;
            Debug.Log("Facebook return:" + Utilities.ToJson(profile));
            UserInfo info = new UserInfo();
            info.Name = profile["name"].ToString();
            info.FirstName = profile["first_name"].ToString();
            info.LastName = profile["last_name"].ToString();
            info.Picture = "https://graph.facebook.com/" + token.UserId + "/picture?type=large";
            info.Token = token.TokenString;
            info.AuthType = AuthType.Facebook;
            info.ThirdPartyUserId = token.UserId;
            // Email may be missing from the profile, so it is checked first and becomes null when
            // absent.
            info.Email = profile.ContainsKey("email") ? profile["email"].ToString() : null;
            userInfo = info;
            NotifySuccess();
        }
        else
        {
            NotifyError(result == null ? "No IResult!" : result.Error);
        }
        LoadingDialog.EndLoading(false);
    }

    private void HandleProfilePic(IGraphResult result)
    {
    }
}
