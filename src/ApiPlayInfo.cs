/*
 * Fetches one level's details by id. Responses are cached with an expiry of 24 * 60 * 60 = 86400.
 */
using UnityEngine;
using SimpleJSON;

public class ApiPlayInfo : BaseAPI
{
    public ApiPlayInfo(GameObject gameObject) : base(gameObject)
    {
        IsSaveCache = true;
		Expired = 24 * 60 * 60;
    }

    public void Request(string id)
    {
        HttpClientBuilder builder = new HttpClientBuilder()
            .Path("level/details")
            .Param("id", id)
            .Method(HttpMethod.Get);
        SendRequest(builder);
    }
}
