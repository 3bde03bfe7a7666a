/*
 * Logs a player in by POSTing their third-party profile to user/login as a JSON body.
 */
using UnityEngine;
using SimpleJSON;

public class ApiUserLogin : BaseAPI
{
    public ApiUserLogin(GameObject gameObject) : base(gameObject)
    {
    }

	public void Request(UserInfo userInfo)
    {
        HttpClientBuilder builder = new HttpClientBuilder()
            .Path("user/login")
            .Body(ConvertBody(userInfo))
            .Method(HttpMethod.Post);
        SendRequest(builder);
    }

    /// <summary>
    /// Builds a flat JSON object. AuthType goes as its integer enum value, the third-party id as
    /// uniqId, and the picture under the key profileUrl.
    /// </summary>
    public static string ConvertBody(UserInfo userInfo)
    {
        JSONNode root = new JSONObject();
		root.Add("authType", (int)userInfo.AuthType);
        root.Add("uniqId", userInfo.ThirdPartyUserId);
        root.Add("firstName", userInfo.FirstName);
        root.Add("lastName", userInfo.LastName);
        root.Add("profileUrl", userInfo.Picture);
        root.Add("email", userInfo.Email);
        // The whole body, email included, is written to the Unity log before it is returned.
        Debug.Log("Upload body:" + root.ToString());
        return root.ToString();
    }
}
