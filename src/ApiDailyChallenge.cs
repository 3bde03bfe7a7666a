/*
 * Requests one page of the daily level lists from the server and keeps no cache of the responses.
 */
using UnityEngine;
using SimpleJSON;

public class ApiDailyChallenge : BaseAPI
{
    public ApiDailyChallenge(GameObject gameObject) : base(gameObject)
    {
        IsSaveCache = false;
		// 6 * 60 * 60 = 21600, which is six hours if BaseAPI counts this expiry in seconds.
		Expired = 6 * 60 * 60;
    }

	public void Request(int page, bool forceRequest = false)
    {
		ForceRequest = forceRequest;
        UserInfo userInfo = LoginHelper.GetLoginUserInfo();
        // A signed-out player is sent as userId "0".
        HttpClientBuilder builder = new HttpClientBuilder()
			.Path("level/dailyLists")
			.Param("userId", userInfo == null ? "0" : userInfo.Id)
			.Param("page", page)
            .Method(HttpMethod.Get);
        SendRequest(builder);
    }
}
