using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// One call to the game's server. Subclasses build the request and SendRequest runs it on the
/// given object's loop; the answer's text goes to OnSuccess, a failure's message to OnError. With
/// IsSaveCache a good answer is kept in a file, and the next same call hands the kept answer to
/// OnCacheRestore first; the server is asked again only when the kept answer is older than Expired
/// seconds or ForceRequest is set. A call with no OnCacheRestore always asks the server.
/// </summary>
public class BaseAPI
{
    public enum HttpMethod
    {
        Get,
        Post
    }

    public const string CACHE_DIR = "ApiCache";

    /// <summary>
    /// The game's server, e.g. http://127.0.0.1:5000. Defaults to the GAME_SERVER_URL environment
    /// variable.
    /// </summary>
    public static string BaseUrl { get; set; } = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "";

    public Action<string> OnSuccess { get; set; }
    public Action<string> OnError { get; set; }
    public Action<string> OnCacheRestore { get; set; }

    protected bool IsSaveCache { get; set; }
    /// <summary>
    /// Seconds a kept answer stays fresh.
    /// </summary>
    protected int Expired { get; set; } = 60 * 60;
    protected bool ForceRequest { get; set; }

    private GameObject gameObject;

    public BaseAPI(GameObject gameObject)
    {
        this.gameObject = gameObject;
    }

    protected void SendRequest(HttpClientBuilder builder)
    {
        string url = builder.BuildUrl(BaseUrl);
        string cacheFile = GetCacheFile(url);
        if (IsSaveCache && !ForceRequest && OnCacheRestore != null && File.Exists(cacheFile))
        {
            OnCacheRestore(File.ReadAllText(cacheFile));
            var age = DateTime.UtcNow - File.GetLastWriteTimeUtc(cacheFile);
            if (age.TotalSeconds < Expired)
            {
                return;
            }
        }
        GetRunner().StartCoroutine(DoRequest(builder, url, cacheFile));
    }

    private IEnumerator DoRequest(HttpClientBuilder builder, string url, string cacheFile)
    {
        UnityWebRequest request = CreateRequest(builder, url);
        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            Debug.Log("Request fail: " + url + " " + request.error);
            if (OnError != null)
            {
                OnError(request.error);
            }
            yield break;
        }
        string data = request.downloadHandler.text;
        if (IsSaveCache)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
            File.WriteAllText(cacheFile, data);
        }
        if (OnSuccess != null)
        {
            OnSuccess(data);
        }
    }

    private UnityWebRequest CreateRequest(HttpClientBuilder builder, string url)
    {
        if (builder.GetMethod() == HttpMethod.Get)
        {
            return UnityWebRequest.Get(url);
        }
        if (builder.HasForm())
        {
            return UnityWebRequest.Post(url, builder.BuildForm());
        }
        var upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(builder.GetBody() ?? ""));
        upload.contentType = "application/json";
        return new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), upload);
    }

    /// <summary>
    /// One file per URL (parameters included) under the persistent data folder.
    /// </summary>
    private static string GetCacheFile(string url)
    {
        byte[] hash;
        using (var sha1 = SHA1.Create())
        {
            hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(url));
        }
        string name = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
        return Application.persistentDataPath + "/" + CACHE_DIR + "/" + name;
    }

    /// <summary>
    /// The requests run as coroutines of a small component on the caller's object.
    /// </summary>
    private MonoBehaviour GetRunner()
    {
        RequestRunner runner = gameObject.GetComponent<RequestRunner>();
        if (runner == null)
        {
            runner = gameObject.AddComponent<RequestRunner>();
        }
        return runner;
    }

    public class RequestRunner : MonoBehaviour
    {
    }
}
