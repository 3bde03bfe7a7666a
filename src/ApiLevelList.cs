/*
 * Asks the server about a given set of level ids, sending them all as one comma-separated id
 * parameter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using SimpleJSON;

public class ApiLevelList : BaseAPI
{
    public ApiLevelList(GameObject gameObject) : base(gameObject)
    {
    }

    public void Request(List<string> levelIdList)
    {
        StringBuilder ids = new StringBuilder();
        // Puts a comma before every id but the first, so ["a","b","c"] gives "a,b,c" and an empty
        // list sends an empty id.
        for (int i = 0; i < levelIdList.Count; i++)
        {
            if (i > 0)
            {
                ids.Append(",");
            }
            ids.Append(levelIdList[i]);
        }
        // A signed-out player is sent as userId "0".
        UserInfo userInfo = LoginHelper.GetLoginUserInfo();
        HttpClientBuilder builder = new HttpClientBuilder()
			.Path("level/localLists")
			.Param("userId", userInfo == null ? "0" : userInfo.Id)
            .Param("id", ids.ToString())
            .Method(HttpMethod.Get);
        SendRequest(builder);
    }
}
