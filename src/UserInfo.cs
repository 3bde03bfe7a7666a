using SimpleJSON;

/// <summary>
/// 用户信息
/// </summary>
public class UserInfo
{
    /// <summary>
    /// Gets or sets the identifier.
    /// </summary>
    /// <value>The identifier.</value>
    public string Id { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    /// <value>The name.</value>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the name of the first.
    /// </summary>
    /// <value>The name of the first.</value>
    public string FirstName { get; set; }

    /// <summary>
    /// Gets or sets the name of the last.
    /// </summary>
    /// <value>The name of the last.</value>
    public string LastName { get; set; }

    /// <summary>
    /// Gets or sets the picture.
    /// </summary>
    /// <value>The picture.</value>
    public string Picture { get; set; }

    /// <summary>
    /// 第三方token
    /// </summary>
    /// <value>The token.</value>
    public string Token { get; set; }

    /// <summary>
    /// 登录类型
    /// </summary>
    /// <value>The type of the auth.</value>
    public AuthType AuthType { get; set; }

    /// <summary>
    /// 第三方会员
    /// </summary>
    /// <value>The third party user identifier.</value>
    public string ThirdPartyUserId { get; set; }

    /// <summary>
    /// 电邮
    /// </summary>
    /// <value>The email.</value>
    public string Email { get; set; }

    /// <summary>
    /// 转换成字典类型
    /// </summary>
    /// <param name="jsonStr">Json string.</param>
    public static UserInfo Parse(string jsonStr)
    {
        // Null or empty input gives null, and callers treat that as not logged in.
        if (string.IsNullOrEmpty(jsonStr)) return null;
        JSONNode node = JSONNode.Parse(jsonStr);
        UserInfo userInfo = new UserInfo();
        // A missing key in SimpleJSON gives null when read as a string, so absent fields stay
        // null.
        userInfo.Id = node["id"];
        userInfo.Name = node["name"];
        userInfo.FirstName = node["first_name"];
        userInfo.LastName = node["last_name"];
        userInfo.Picture = node["picture"];
        userInfo.Token = node["token"];
        // A missing auth_type reads as 0 and becomes whichever AuthType has value 0.
        userInfo.AuthType = (AuthType)node["auth_type"].AsInt;
        userInfo.ThirdPartyUserId = node["third_party_user_id"];
        userInfo.Email = node["email"];
        return userInfo;
    }

    /// <summary>
    /// D转换成为单行Json对象
    /// </summary>
    /// <returns>The convert to json.</returns>
    /// <param name="userInfo">User info.</param>
    public static JSONNode ConvertToJson(UserInfo userInfo)
    {
        JSONObject obj = new JSONObject();
        // Id is always written, and an empty string stands in for null or empty; the other fields
        // are written as they are.
        obj.Add("id", !string.IsNullOrEmpty(userInfo.Id) ? userInfo.Id : string.Empty);
        obj.Add("name", userInfo.Name);
        obj.Add("first_name", userInfo.FirstName);
        obj.Add("last_name", userInfo.LastName);
        obj.Add("picture", userInfo.Picture);
        obj.Add("token", userInfo.Token);
        // Stored as an int so Parse can cast it back; renumbering AuthType would change how saved
        // profiles load.
        obj.Add("auth_type", (int)userInfo.AuthType);
        obj.Add("third_party_user_id", userInfo.ThirdPartyUserId);
        obj.Add("email", userInfo.Email);
        return obj;
    }
}
