using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// 登录Helper
/// </summary>
public class LoginHelper
{
    public const string PREF_KEY = "UserAuth";

    public static bool isUploadUser = false;

    public static List<string> UploadUserIDs = new List<string>();

    /// <summary>
    /// 保存用户信息
    /// </summary>
    /// <param name="userInfo">User info.</param>
    public static void SaveUserInfo(UserInfo userInfo)
    {
        // Stores the profile as one JSON string under PREF_KEY; GetLoginUserInfo reads it back
        // through UserInfo.Parse.
        CPlayerPrefs.SetString(PREF_KEY, UserInfo.ConvertToJson(userInfo).ToString());
    }

    /// <summary>
    ///获得登录的用户信息
    /// </summary>
    /// <returns>The login user info.</returns>
    public static UserInfo GetLoginUserInfo()
    {
        // A missing key gives null, which Parse turns into a null user, meaning nobody is logged
        // in.
        return UserInfo.Parse(CPlayerPrefs.GetString(PREF_KEY, null));
    }

    /// <summary>
    /// 是否登录
    /// </summary>
    /// <returns><c>true</c>, if logged in was ised, <c>false</c> otherwise.</returns>
    public static bool IsLoggedIn()
    {
        return GetLoginUserInfo() != null;
    }

    /// <summary>
    /// 是否登录
    /// </summary>
    /// <returns><c>true</c>, if logged in was ised, <c>false</c> otherwise.</returns>
    public static bool IsLoggedIn(AuthType authType)
    {
        UserInfo userInfo = GetLoginUserInfo();
        if (userInfo != null && userInfo.AuthType == authType)
            return true;
        // When isUploadUser is set this reports true for any auth type, even with no stored
        // profile.
        if (isUploadUser)
            return true;
        return false;
    }

    public static bool Logout(GameObject gameObject)
    {
        UserInfo userInfo = GetLoginUserInfo();
        if (userInfo != null)
        {
            // Only Facebook sessions also log out of the SDK; the stored profile is deleted for
            // every auth type.
            if (userInfo.AuthType == AuthType.Facebook)
            {
                FacebookLogin.Instance(gameObject).Logout();
            }
            // The stored profile is deleted right away without waiting for the SDK logout,
            // which may run later inside the init callback.
            CPlayerPrefs.DeleteKey(PREF_KEY);
            return true;
        }
        return false;
    }
}
