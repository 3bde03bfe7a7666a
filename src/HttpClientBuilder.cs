using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// What one server call sends: the path under the game's base URL, the query parameters, the
/// method, and for a post either a raw JSON body or form fields and files.
/// </summary>
public class HttpClientBuilder
{
    private string path = "";
    private List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
    private BaseAPI.HttpMethod method = BaseAPI.HttpMethod.Get;
    private string body;
    private List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
    private List<KeyValuePair<string, string>> files = new List<KeyValuePair<string, string>>();

    public HttpClientBuilder Path(string path)
    {
        this.path = path;
        return this;
    }

    public HttpClientBuilder Param(string key, string value)
    {
        parameters.Add(new KeyValuePair<string, string>(key, value));
        return this;
    }

    public HttpClientBuilder Param(string key, int value)
    {
        return Param(key, value.ToString());
    }

    public HttpClientBuilder Method(BaseAPI.HttpMethod method)
    {
        this.method = method;
        return this;
    }

    /// <summary>
    /// A JSON body, posted as it is.
    /// </summary>
    public HttpClientBuilder Body(string json)
    {
        body = json;
        return this;
    }

    /// <summary>
    /// A form field of a multipart post.
    /// </summary>
    public HttpClientBuilder Field(string key, string value)
    {
        fields.Add(new KeyValuePair<string, string>(key, value));
        return this;
    }

    /// <summary>
    /// A file of a multipart post; the file is read when the request is built.
    /// </summary>
    public HttpClientBuilder File(string key, string filePath)
    {
        files.Add(new KeyValuePair<string, string>(key, filePath));
        return this;
    }

    public BaseAPI.HttpMethod GetMethod()
    {
        return method;
    }

    public string GetBody()
    {
        return body;
    }

    public bool HasForm()
    {
        return fields.Count > 0 || files.Count > 0;
    }

    /// <summary>
    /// The full URL: base URL, path, and the parameters escaped, e.g.
    /// http://host/level/lists?userId=0&amp;type=1&amp;page=1.
    /// </summary>
    public string BuildUrl(string baseUrl)
    {
        StringBuilder url = new StringBuilder(baseUrl.TrimEnd('/'));
        url.Append('/').Append(path.TrimStart('/'));
        for (int i = 0; i < parameters.Count; i++)
        {
            url.Append(i == 0 ? '?' : '&');
            url.Append(System.Uri.EscapeDataString(parameters[i].Key));
            url.Append('=');
            url.Append(System.Uri.EscapeDataString(parameters[i].Value ?? ""));
        }
        return url.ToString();
    }

    /// <summary>
    /// The form of a multipart post: its fields, then its files as PNG pictures.
    /// </summary>
    public WWWForm BuildForm()
    {
        WWWForm form = new WWWForm();
        foreach (var field in fields)
        {
            form.AddField(field.Key, field.Value);
        }
        foreach (var file in files)
        {
            byte[] bytes = System.IO.File.ReadAllBytes(file.Value);
            form.AddBinaryData(file.Key, bytes, System.IO.Path.GetFileName(file.Value), "image/png");
        }
        return form;
    }
}
