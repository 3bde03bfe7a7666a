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
    }

    private void OnAsyncPost()
    {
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
