/*
 * Sends a GET to user/match with a fixed userId of "1", with response caching on.
 */
using UnityEngine;
using SimpleJSON;

public class ApiMatch : BaseAPI
{
	public ApiMatch(GameObject gameObject) : base(gameObject)
	{
		IsSaveCache = true;
	}

	public void Request()
	{
		var builder = new HttpClientBuilder()
			.Path("user/match")
			.Param("userId", "1")
			.Method(HttpMethod.Get);
		SendRequest(builder);
	}
}
