// Stand-in for the game's server: a small HTTP server on loopback serving the paths the game's Api* calls use, keeping uploaded levels, players, likes and plays in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

/// <summary>
/// The game's server on http://127.0.0.1:&lt;free port&gt;. Every answer is JSON {"code": 0, "msg":
/// "ok", "data": ...}; a failure has an HTTP error status and {"code": status, "msg": why}.
/// <list type="bullet">
/// <item>GET level/lists?userId&amp;type&amp;page: a feed page, newest first. type 2 (levels players made)
/// gives only userId's levels, any other type every level. data: {pageCount, lists: [{level:
/// {levelId, previewUrl, likeCount, playCount}, user: {userId, userNick, profileUrl}}]}</item>
/// <item>GET level/localLists?userId&amp;id=a,b,c: those levels in that order, as a feed page.</item>
/// <item>GET level/details?id: data: {levelId, imgUrl1, imgUrl2, ext: [{pos: [[x, y], [x, y]]}],
/// likeCount, playCount}; an unknown id is 404.</item>
/// <item>GET level/dailyLists?userId&amp;page: today's challenge, up to DailyCount levels in details
/// form: data: {pageCount, lists: [...]}</item>
/// <item>POST level/upload?userId, a multipart form with files pic1 and pic2 and the field config
/// (the differences' JSON array): data: {levelId}</item>
/// <item>GET counter/upload?id&amp;type[&amp;userId]: type 1 a like, 2 a play. data: {likeCount, playCount}</item>
/// <item>POST user/login, JSON {authType, uniqId, firstName, lastName, profileUrl, email}: data:
/// {userId}, the same id each time the same login signs in.</item>
/// <item>GET user/match?userId: data: {lists: [{userId}]}, the players who uploaded levels.</item>
/// <item>GET pic/name: a picture (PNG).</item>
/// </list>
/// </summary>
public static class GameServer
{
    /// <summary>Levels per feed page.</summary>
    public static int PageSize { get; set; } = 10;

    /// <summary>Levels in a daily challenge.</summary>
    public static int DailyCount { get; set; } = 3;

    private const int TypeUserCreated = 2;
    private const int CounterLike = 1;
    private const int CounterPlay = 2;

    private static readonly object gate = new object();
    private static HttpListener listener;
    private static GameServerStore store;

    /// <summary>The running server's base URL, e.g. http://127.0.0.1:41234; null when stopped.</summary>
    public static string BaseUrl { get; private set; }

    /// <summary>
    /// Starts the server with its starting levels and returns its base URL; when it runs already,
    /// returns that URL and keeps what it holds.
    /// </summary>
    public static string Start()
    {
        lock (gate)
        {
            if (listener != null)
            {
                return BaseUrl;
            }
            store = new GameServerStore();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port;
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            var running = listener;
            new Thread(() => Serve(running)) { IsBackground = true, Name = "GameServer" }.Start();
            return BaseUrl;
        }
    }

    /// <summary>Stops the server; what it held is gone.</summary>
    public static void Stop()
    {
        lock (gate)
        {
            if (listener == null)
            {
                return;
            }
            listener.Close();
            listener = null;
            store = null;
            BaseUrl = null;
        }
    }

    private static void Serve(HttpListener running)
    {
        while (running.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = running.GetContext();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(_ => Handle(context));
        }
    }

    private static void Handle(HttpListenerContext context)
    {
        try
        {
            Reply reply;
            lock (gate)
            {
                reply = store == null ? Error(503, "server stopped") : Route(context.Request);
            }
            context.Response.StatusCode = reply.Status;
            context.Response.ContentType = reply.ContentType;
            context.Response.ContentLength64 = reply.Body.Length;
            context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            context.Response.Close();
        }
        catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
        {
        }
    }

    private class Reply
    {
        public int Status = 200;
        public string ContentType = "application/json; charset=utf-8";
        public byte[] Body;
    }

    private static Reply Route(HttpListenerRequest request)
    {
        string path = request.Url.AbsolutePath.Trim('/');
        NameValueCollection query = request.QueryString;
        bool post = request.HttpMethod == "POST";
        if (path.StartsWith("pic/"))
        {
            return Picture(Uri.UnescapeDataString(path.Substring("pic/".Length)));
        }
        switch (path)
        {
            case "level/lists":
                return Feed(query["userId"], ToInt(query["type"]), ToInt(query["page"]));
            case "level/localLists":
                return LocalLists(query["id"]);
            case "level/details":
                return Details(query["id"]);
            case "level/dailyLists":
                return Daily();
            case "level/upload":
                return post ? Upload(request, query["userId"]) : Error(405, "post only");
            case "counter/upload":
                return Counter(query["id"], ToInt(query["type"]));
            case "user/login":
                return post ? Login(request) : Error(405, "post only");
            case "user/match":
                return Match();
        }
        return Error(404, "no such path: " + path);
    }

    private static Reply Feed(string userId, int type, int page)
    {
        IEnumerable<GameServerStore.Level> levels = Enumerable.Reverse(store.Levels);
        if (type == TypeUserCreated)
        {
            levels = levels.Where(l => l.AuthorId == userId);
        }
        var all = levels.ToList();
        int pageCount = (all.Count + PageSize - 1) / PageSize;
        var lists = new JsonArray();
        foreach (var level in all.Skip((Math.Max(page, 1) - 1) * PageSize).Take(PageSize))
        {
            lists.Add(FeedItem(level));
        }
        return Ok(new JsonObject { ["pageCount"] = pageCount, ["lists"] = lists });
    }

    private static Reply LocalLists(string ids)
    {
        var lists = new JsonArray();
        foreach (string id in (ids ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            var level = store.FindLevel(id.Trim());
            if (level != null)
            {
                lists.Add(FeedItem(level));
            }
        }
        return Ok(new JsonObject { ["pageCount"] = lists.Count > 0 ? 1 : 0, ["lists"] = lists });
    }

    private static Reply Details(string id)
    {
        var level = store.FindLevel(id);
        return level == null ? Error(404, "no level " + id) : Ok(LevelDetails(level));
    }

    /// <summary>The day's levels: DailyCount levels in a row, starting at a place that moves each day.</summary>
    private static Reply Daily()
    {
        var lists = new JsonArray();
        int count = Math.Min(DailyCount, store.Levels.Count);
        int start = count == 0 ? 0 : (int)(DateTime.UtcNow.Date.Ticks / TimeSpan.TicksPerDay % store.Levels.Count);
        for (int i = 0; i < count; i++)
        {
            lists.Add(LevelDetails(store.Levels[(start + i) % store.Levels.Count]));
        }
        return Ok(new JsonObject { ["pageCount"] = count > 0 ? 1 : 0, ["lists"] = lists });
    }

    private static Reply Upload(HttpListenerRequest request, string userId)
    {
        Dictionary<string, byte[]> form = ReadMultipart(request);
        byte[] pic1, pic2, config;
        if (form == null || !form.TryGetValue("pic1", out pic1) || !form.TryGetValue("pic2", out pic2)
            || !form.TryGetValue("config", out config) || pic1.Length == 0 || pic2.Length == 0)
        {
            return Error(400, "pic1, pic2 and config are needed");
        }
        JsonArray ext;
        try
        {
            ext = JsonNode.Parse(Encoding.UTF8.GetString(config)) as JsonArray;
        }
        catch (System.Text.Json.JsonException)
        {
            ext = null;
        }
        if (ext == null)
        {
            return Error(400, "config is not a JSON array");
        }
        var level = store.AddLevel(string.IsNullOrEmpty(userId) ? GameServerStore.EditorUserId : userId, new[] { pic1, pic2 }, ext);
        return Ok(new JsonObject { ["levelId"] = level.Id });
    }

    private static Reply Counter(string id, int type)
    {
        var level = store.FindLevel(id);
        if (level == null)
        {
            return Error(404, "no level " + id);
        }
        if (type == CounterLike)
        {
            level.LikeCount++;
        }
        else if (type == CounterPlay)
        {
            level.PlayCount++;
        }
        else
        {
            return Error(400, "type is 1 (like) or 2 (play)");
        }
        return Ok(new JsonObject { ["likeCount"] = level.LikeCount, ["playCount"] = level.PlayCount });
    }

    private static Reply Login(HttpListenerRequest request)
    {
        JsonObject body;
        try
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = JsonNode.Parse(reader.ReadToEnd()) as JsonObject;
            }
        }
        catch (System.Text.Json.JsonException)
        {
            body = null;
        }
        string uniqId = body == null ? null : Text(body["uniqId"]);
        if (string.IsNullOrEmpty(uniqId))
        {
            return Error(400, "uniqId is needed");
        }
        string nick = (Text(body["firstName"]) + " " + Text(body["lastName"])).Trim();
        var user = store.Login(Text(body["authType"]) + ":" + uniqId, nick);
        return Ok(new JsonObject { ["userId"] = user.Id });
    }

    private static Reply Match()
    {
        var lists = new JsonArray();
        foreach (string userId in store.Levels.Select(l => l.AuthorId).Distinct())
        {
            lists.Add(new JsonObject { ["userId"] = userId });
        }
        return Ok(new JsonObject { ["lists"] = lists });
    }

    private static Reply Picture(string name)
    {
        byte[] bytes;
        if (!store.Pictures.TryGetValue(name, out bytes))
        {
            return Error(404, "no picture " + name);
        }
        return new Reply { ContentType = "image/png", Body = bytes };
    }

    private static JsonObject FeedItem(GameServerStore.Level level)
    {
        var user = store.Users[level.AuthorId];
        return new JsonObject
        {
            ["level"] = new JsonObject
            {
                ["levelId"] = level.Id,
                ["previewUrl"] = PictureUrl(level.Picture1),
                ["likeCount"] = level.LikeCount,
                ["playCount"] = level.PlayCount
            },
            ["user"] = new JsonObject
            {
                ["userId"] = user.Id,
                ["userNick"] = user.Nick,
                ["profileUrl"] = PictureUrl(user.Avatar)
            }
        };
    }

    private static JsonObject LevelDetails(GameServerStore.Level level)
    {
        return new JsonObject
        {
            ["levelId"] = level.Id,
            ["imgUrl1"] = PictureUrl(level.Picture1),
            ["imgUrl2"] = PictureUrl(level.Picture2),
            ["ext"] = level.Ext.DeepClone(),
            ["likeCount"] = level.LikeCount,
            ["playCount"] = level.PlayCount
        };
    }

    private static string PictureUrl(string name)
    {
        return BaseUrl + "/pic/" + name;
    }

    private static Reply Ok(JsonNode data)
    {
        return Json(200, new JsonObject { ["code"] = 0, ["msg"] = "ok", ["data"] = data });
    }

    private static Reply Error(int status, string msg)
    {
        return Json(status, new JsonObject { ["code"] = status, ["msg"] = msg });
    }

    private static Reply Json(int status, JsonObject json)
    {
        return new Reply { Status = status, Body = Encoding.UTF8.GetBytes(json.ToJsonString()) };
    }

    private static int ToInt(string s)
    {
        int value;
        return int.TryParse(s, out value) ? value : 0;
    }

    private static string Text(JsonNode node)
    {
        return node == null ? "" : node.ToString();
    }

    /// <summary>The parts of a multipart/form-data body by name; null when the body is not one.</summary>
    private static Dictionary<string, byte[]> ReadMultipart(HttpListenerRequest request)
    {
        var match = Regex.Match(request.ContentType ?? "", "multipart/form-data;.*boundary=\"?([^\";]+)\"?");
        if (!match.Success)
        {
            return null;
        }
        byte[] body;
        using (var stream = new MemoryStream())
        {
            request.InputStream.CopyTo(stream);
            body = stream.ToArray();
        }
        byte[] delimiter = Encoding.ASCII.GetBytes("--" + match.Groups[1].Value);
        byte[] headerEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
        var parts = new Dictionary<string, byte[]>();
        int at = IndexOf(body, delimiter, 0);
        while (at >= 0)
        {
            int start = at + delimiter.Length;
            if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-')
            {
                break;
            }
            start += 2;
            int next = IndexOf(body, delimiter, start);
            int headersEnd = IndexOf(body, headerEnd, start);
            if (next < 0 || headersEnd < 0 || headersEnd > next)
            {
                break;
            }
            string headers = Encoding.UTF8.GetString(body, start, headersEnd - start);
            var name = Regex.Match(headers, "(?<![A-Za-z])name=\"?([^\";\r\n]*)\"?");
            int contentStart = headersEnd + headerEnd.Length;
            int contentEnd = next - 2;
            if (name.Success && contentEnd >= contentStart)
            {
                parts[name.Groups[1].Value] = body.AsSpan(contentStart, contentEnd - contentStart).ToArray();
            }
            at = next;
        }
        return parts;
    }

    private static int IndexOf(byte[] data, byte[] pattern, int from)
    {
        int found = data.AsSpan(from).IndexOf(pattern);
        return found < 0 ? -1 : found + from;
    }
}
