// Stand-in for the game's server: what it keeps in memory (levels, their pictures, players, likes and plays) and the levels it starts with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

internal class GameServerStore
{
    internal class Level
    {
        public string Id;
        public string AuthorId;
        public string Picture1;
        public string Picture2;
        /// <summary>The differences, as the game sends them: [{"pos": [[x1, y1], [x2, y2]]}, ...].</summary>
        public JsonArray Ext;
        public int LikeCount;
        public int PlayCount;
    }

    internal class User
    {
        public string Id;
        public string Nick;
        public string Avatar;
    }

    /// <summary>The editors' account; a signed-out player's upload goes under it.</summary>
    public const string EditorUserId = "1";

    // Picture size of the generated levels, and how many game units one pixel covers: the game
    // measures points from the picture's centre on a 1024 x 700 picture.
    private const int PicWidth = 256;
    private const int PicHeight = 175;
    private const float UnitsPerPixel = 4f;

    public readonly List<Level> Levels = new List<Level>();
    public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
    public readonly Dictionary<string, string> UserIdsByLogin = new Dictionary<string, string>();
    public readonly Dictionary<string, byte[]> Pictures = new Dictionary<string, byte[]>();

    private int nextLevelId = 1001;
    private int nextUserId = 2;

    public GameServerStore()
    {
        AddUser(EditorUserId, "Editor");
        AddLevel(EditorUserId, MakeLevelPictures(new[] { (-300f, 150f), (200f, -120f), (350f, 200f) }, 40),
            Ext((-300f, 150f), (200f, -120f), (350f, 200f)));
        AddLevel(EditorUserId, MakeLevelPictures(new[] { (-250f, -150f), (0f, 100f), (300f, 0f) }, 160),
            Ext((-250f, -150f), (0f, 100f), (300f, 0f)));
    }

    public Level FindLevel(string id)
    {
        return Levels.FirstOrDefault(l => l.Id == id);
    }

    public User AddUser(string id, string nick)
    {
        var user = new User { Id = id, Nick = nick, Avatar = "avatar_" + id + ".png" };
        Users[id] = user;
        int shade = id.Aggregate(0, (h, c) => h * 31 + c) & 0xff;
        Pictures[user.Avatar] = Png(32, 32, (x, y) => new Rgba32((byte)shade, 120, (byte)(255 - shade)));
        return user;
    }

    /// <summary>The player signed in with this login, made on first sign-in.</summary>
    public User Login(string loginKey, string nick)
    {
        string id;
        if (UserIdsByLogin.TryGetValue(loginKey, out id))
        {
            Users[id].Nick = nick;
            return Users[id];
        }
        id = (nextUserId++).ToString();
        UserIdsByLogin[loginKey] = id;
        return AddUser(id, nick);
    }

    public Level AddLevel(string authorId, byte[][] pictures, JsonArray ext)
    {
        var level = new Level { Id = (nextLevelId++).ToString(), AuthorId = authorId, Ext = ext };
        level.Picture1 = level.Id + "_1.png";
        level.Picture2 = level.Id + "_2.png";
        Pictures[level.Picture1] = pictures[0];
        Pictures[level.Picture2] = pictures[1];
        Levels.Add(level);
        if (!Users.ContainsKey(authorId))
        {
            AddUser(authorId, "Player " + authorId);
        }
        return level;
    }

    private static JsonArray Ext(params (float x, float y)[] points)
    {
        var ext = new JsonArray();
        foreach (var p in points)
        {
            ext.Add(new JsonObject { ["pos"] = new JsonArray(new JsonArray(p.x, p.y), new JsonArray(p.x, p.y)) });
        }
        return ext;
    }

    /// <summary>
    /// Two pictures of one generated scene (a colour gradient with a few blocks); the second has a
    /// disc of another colour at each difference.
    /// </summary>
    private static byte[][] MakeLevelPictures((float x, float y)[] differences, int hue)
    {
        Func<int, int, Rgba32> scene = (x, y) =>
        {
            bool block = ((x / 32) + (y / 32)) % 3 == 0;
            return block
                ? new Rgba32((byte)(255 - hue), (byte)(x % 256), 90)
                : new Rgba32((byte)hue, (byte)(y * 255 / PicHeight), (byte)(x * 255 / PicWidth));
        };
        byte[] first = Png(PicWidth, PicHeight, scene);
        byte[] second = Png(PicWidth, PicHeight, (x, y) =>
        {
            foreach (var d in differences)
            {
                float cx = PicWidth / 2f + d.x / UnitsPerPixel;
                float cy = PicHeight / 2f - d.y / UnitsPerPixel;
                if ((x - cx) * (x - cx) + (y - cy) * (y - cy) < 12 * 12)
                {
                    return new Rgba32(250, 230, 20);
                }
            }
            return scene(x, y);
        });
        return new[] { first, second };
    }

    private static byte[] Png(int width, int height, Func<int, int, Rgba32> pixel)
    {
        using (var image = new Image<Rgba32>(width, height))
        using (var stream = new MemoryStream())
        {
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    image[x, y] = pixel(x, y);
                }
            }
            image.SaveAsPng(stream);
            return stream.ToArray();
        }
    }
}
