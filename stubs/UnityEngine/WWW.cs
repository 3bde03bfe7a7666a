// Stand-in for the Unity engine (UnityEngine): the old WWW download and WWWForm form bodies, over the stand-in's UnityWebRequest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    // A coroutine that yields it waits until the download is done.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = new UnityWebRequest(url, "GET", new DownloadHandlerBuffer(), null);
            request.SendWebRequest();
        }

        public override bool keepWaiting => !isDone;
        public bool isDone => request.isDone;
        public byte[] bytes => request.downloadHandler.data;

        // A new texture from the downloaded bytes each time it is read.
        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                if (bytes != null)
                {
                    tex.LoadImage(bytes);
                }
                return tex;
            }
        }

        public void Dispose()
        {
            request.Dispose();
        }
    }

    public class WWWForm
    {
        private readonly List<(string name, byte[] value, string fileName, string mimeType)> fields = new List<(string, byte[], string, string)>();
        private readonly string boundary = Guid.NewGuid().ToString("N");
        private bool hasFiles;

        public void AddField(string fieldName, string value)
        {
            fields.Add((fieldName, Encoding.UTF8.GetBytes(value), null, null));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            hasFiles = true;
            fields.Add((fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = hasFiles ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded"
        };

        // URL-encoded pairs, or a multipart body once a file was added.
        public byte[] data
        {
            get
            {
                var body = new MemoryStream();
                if (!hasFiles)
                {
                    var pairs = new List<string>();
                    foreach (var f in fields)
                    {
                        pairs.Add(WebUtility.UrlEncode(f.name) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(f.value)));
                    }
                    Write(body, string.Join("&", pairs));
                    return body.ToArray();
                }
                foreach (var f in fields)
                {
                    Write(body, "--" + boundary + "\r\n");
                    if (f.fileName == null)
                    {
                        Write(body, "Content-Type: text/plain; charset=\"utf-8\"\r\n");
                        Write(body, "Content-Disposition: form-data; name=\"" + f.name + "\"\r\n\r\n");
                    }
                    else
                    {
                        Write(body, "Content-Type: " + f.mimeType + "\r\n");
                        Write(body, "Content-Disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.fileName + "\"\r\n\r\n");
                    }
                    body.Write(f.value, 0, f.value.Length);
                    Write(body, "\r\n");
                }
                Write(body, "--" + boundary + "--\r\n");
                return body.ToArray();
            }
        }

        private static void Write(MemoryStream stream, string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            stream.Write(b, 0, b.Length);
        }
    }
}
