/*
 * Fetches one page of the level feed for a given type and parses a response into a
 * PhotoFeedModelList. Responses are cached with an expiry of 10 * 60 = 600.
 */
using UnityEngine;
using SimpleJSON;

public class ApiLevelFeed : BaseAPI
{
    public ApiLevelFeed(GameObject gameObject) : base(gameObject)
    {
        IsSaveCache = true;
		Expired = 10 * 60;
    }

	public void Request(int type, int page, bool forceRequest = false)
    {
		ForceRequest = forceRequest;
        // A signed-out player is sent as userId "0".
        UserInfo userInfo = LoginHelper.GetLoginUserInfo();
        HttpClientBuilder builder = new HttpClientBuilder()
			.Path("level/lists")
			.Param("userId", userInfo == null ? "0" : userInfo.Id)
			.Param("type", type)
			.Param("page", page)
            .Method(HttpMethod.Get);
        SendRequest(builder);
    }

	/// <summary>
	/// Takes the page count from data.pageCount and builds the models from the data.lists array of
	/// the response JSON.
	/// </summary>
	public static PhotoFeedModelList ParseResponse(string data)
    {
		var root = JSONNode.Parse( data );
        return new PhotoFeedModelList()
        {
            PagesCount = root["data"]["pageCount"],
			PhotoFeedModels = PhotoFeedModel.CreateModelList(root["data"]["lists"])
        };
    }
}
