// Stand-in for the Unity engine (UnityEngine.Networking): web requests doing real HTTP (and file:// reads) with one shared HttpClient in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private volatile bool done;

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        // Seconds; 0 waits as long as the server takes.
        public int timeout { get; set; }

        public bool isDone => done;
        public Result result { get; private set; } = Result.InProgress;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var upload = new UploadHandlerRaw(formData.data)
            {
                contentType = formData.headers["Content-Type"]
            };
            return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), upload);
        }

        // Starts the request in the background; the returned operation is done when the response has arrived.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call starts another send here, unlike Unity, which throws
            // InvalidOperationException for a request already sent.
            EngineHost.InFlight.Add(Task.Run(Send));
            return new UnityWebRequestAsyncOperation(this);
        }

        private async Task Send()
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    Finish(200, await File.ReadAllBytesAsync(uri.LocalPath));
                    return;
                }
                if (!uri.IsLoopback)
                {
                    // The phone here reaches no network beyond this machine.
                    throw new HttpRequestException("Cannot resolve destination host");
                }
                using (var message = new HttpRequestMessage(new HttpMethod(method), uri))
                using (var cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource())
                {
                    if (uploadHandler != null)
                    {
                        message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                        if (uploadHandler.contentType != null)
                        {
                            message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                        }
                    }
                    using (var response = await client.SendAsync(message, cancel.Token))
                    {
                        byte[] body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                        int code = (int)response.StatusCode;
                        if (code >= 400)
                        {
                            error = $"HTTP/1.1 {code} {response.ReasonPhrase}";
                        }
                        Finish(code, body);
                    }
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is IOException || e is OperationCanceledException || e is UriFormatException || e is UnauthorizedAccessException)
            {
                error = e is OperationCanceledException ? "Request timeout" : e.Message;
                result = Result.ConnectionError;
                done = true;
            }
        }

        private void Finish(long code, byte[] body)
        {
            responseCode = code;
            downloadHandler?.Receive(body);
            result = code >= 400 ? Result.ProtocolError : Result.Success;
            done = true;
        }

        /// <summary>
        /// Does nothing here, so the handlers stay readable after disposal; Unity frees the request
        /// and, by default, its handlers.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; }

        public UnityWebRequestAsyncOperation(UnityWebRequest webRequest)
        {
            this.webRequest = webRequest;
        }

        public override bool isDone => webRequest.isDone;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(), null);
        }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; private set; }
        public string text => data != null && data.Length > 0 ? Encoding.UTF8.GetString(data) : "";

        internal void Receive(byte[] body)
        {
            data = body;
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D decoded;

        // Decoded from the received bytes on first use.
        public Texture2D texture
        {
            get
            {
                if (decoded == null && data != null)
                {
                    decoded = new Texture2D(2, 2);
                    decoded.LoadImage(data);
                }
                return decoded;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            return ((DownloadHandlerTexture)www.downloadHandler).texture;
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public void Dispose()
        {
        }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}
