using UnityEngine;
using SimpleJSON;

public class ApiUploadLevel : BaseAPI
{
    private string pic1Path;
    private string pic2Path;
    private JSONArray levelConfig;

    private HttpClientBuilder httpClientBuilder;

    /// <summary>
    /// Keeps the config until upload, and nothing is cached.
    /// </summary>
    public ApiUploadLevel(GameObject gameObject, JSONArray levelConfig) : base(gameObject)
    {
        IsSaveCache = false;
        this.levelConfig = levelConfig;
    }

    /// <summary>
    /// Only stores the paths; the files aren't read here.
    /// </summary>
    public void AddPics(string pic1Path, string pic2Path)
    {
        this.pic1Path = pic1Path;
        this.pic2Path = pic2Path;
    }

    public void Request()
    {
        // A signed-out player's level goes up under the editors' user id.
        UserInfo userInfo = LoginHelper.GetLoginUserInfo();
        httpClientBuilder = new HttpClientBuilder()
            .Path("level/upload")
            .Param("userId", userInfo == null ? GetUserId() : userInfo.Id)
            .Method(HttpMethod.Post);
        OnAsyncPost();
    }

    /// <summary>
    /// Posts one form: the two pictures read from their files, and the level config as JSON.
    /// </summary>
    private void OnAsyncPost()
    {
        httpClientBuilder
            .File("pic1", pic1Path)
            .File("pic2", pic2Path)
            .Field("config", levelConfig.ToString());
        SendRequest(httpClientBuilder);
    }

    public static string XiaoBian()
    {
        return "";
    }

    public static string GetUserId()
    {
        return "1";
    }
}
