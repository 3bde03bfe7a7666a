/*
 * Reports a counter event of a given type for one level with a GET to counter/upload.
 */
using UnityEngine;
using SimpleJSON;

public class ApiUserLogUpload : BaseAPI
{
	public ApiUserLogUpload(GameObject gameObject) : base(gameObject)
	{
	}

	public void Request(int type, string levelId)
	{
		var builder = new HttpClientBuilder()
			.Path("counter/upload")
			.Param("id", levelId)
			.Param("type", type)
			.Method(HttpMethod.Get);
		// userId is added only for a signed-in player; otherwise the request goes without it.
		var userInfo = LoginHelper.GetLoginUserInfo();
		if (userInfo != null) {
			builder.Param("userId", userInfo.Id);
		}
		SendRequest(builder);
	}
}
