using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class OnlineTests : GameTest
{
    public OnlineTests()
    {
        // The daily reward dialog stops the clock until it is closed.
        Run("wait 2", "back", "wait 1");
    }

    string ServerGet(string path)
    {
        using (var client = new HttpClient())
        {
            return client.GetStringAsync(Value("GameServer.BaseUrl") + "/" + path).Result;
        }
    }

    int Count(string line)
    {
        return Regex.Matches(Screen, Regex.Escape(line)).Count;
    }

    /// <summary>What the game hands to the platform's share while the commands run.</summary>
    string Shared(params string[] commands)
    {
        return string.Join("\n", Output(commands).Split('\n').Where(l => l.StartsWith("[native] share:")));
    }

    /// <summary>Puts levels on the server, as the editors' own: copies of the first level, or with this picture on both halves.</summary>
    void AddLevels(int count, byte[] picture = null)
    {
        var pictures = (Dictionary<string, byte[]>)Value("GameServer.store.Pictures");
        object store = Value("GameServer.store");
        for (int i = 0; i < count; i++)
        {
            store.GetType().GetMethod("AddLevel").Invoke(store, new object[] { "1", new[] { picture ?? pictures["1001_1.png"], picture ?? pictures["1001_2.png"] }, new JsonArray() });
        }
    }

    [Fact]
    public void FeedShowsServerLevelsPagesOnScrollingAndALikeIsKept()
    {
        // A third level; one level a page. The first page grows the list, which loads the next;
        // scrolling loads the third.
        AddLevels(1);
        Set("GameServer.PageSize", 1);
        // A feed that could not load at first loads on refresh.
        string server = (string)Value("BaseAPI.BaseUrl");
        Set("BaseAPI.BaseUrl", "http://127.0.0.1:1");
        Run("call HomeController.OnPhotoBattleClick2", "wait 1");
        Assert.Contains("retryBtn", Screen);
        Set("BaseAPI.BaseUrl", server);
        Run("click refreshBtn", "wait 1");
        Assert.StartsWith("scene: BattleMain", Screen);
        Assert.Equal(2, Count("text authorText: Editor"));

        Run("scroll PhotoLevelList 100", "wait 1");
        Assert.Equal(3, Count("text authorText: Editor"));

        // Another player plays a level; refresh asks the server again, past the kept answer.
        ServerGet("counter/upload?id=1003&type=2");
        Run("wait 1");
        Assert.DoesNotContain("1 PLAYERS", Screen);
        Run("click refreshBtn", "wait 1");
        Assert.Contains("text playersText: 1 PLAYERS", Screen);

        // One like is one like on the server, and the cell shows it.
        Run("call PhotoFeedCell.OnLikeClick");
        Assert.Contains("text likeText: 1 LIKES", Screen);
        Assert.Contains("\"likeCount\":1,", ServerGet("level/details?id=1003"));
        Assert.Contains("\"likeCount\":0,", ServerGet("level/details?id=1002"));
    }

    [Fact]
    public void FeedScrolledDownAndStraightBackHoldsCellsOnlyForTheRowsInView()
    {
        AddLevels(14);
        Run("call HomeController.OnPhotoBattleClick2", "wait 1");
        int inView = Count("text authorText: Editor");
        Run("scroll PhotoLevelList 5000", "wait 1", "scroll PhotoLevelList 5000", "wait 1");
        Assert.Equal(16, (int)Find("PhotoLevelList").feedModels.Count);
        Run("scroll PhotoLevelList -10000", "wait 1");
        Assert.Equal(inView, Count("text authorText: Editor"));
    }

    [Fact]
    public void SignInSavesSendsAndShowsTheProfileAndLogOutClearsIt()
    {
        // A sign-in the server does not answer is not kept.
        Run("call HomeController.OnPhotoBattleClick2");
        string server = (string)Value("BaseAPI.BaseUrl");
        Set("BaseAPI.BaseUrl", "http://127.0.0.1:1");
        Run("click profileBtn", "wait 1");
        Assert.Contains("text msgText: Login fail, please try again!", Screen);
        Assert.Null(Value("LoginHelper.GetLoginUserInfo()"));
        Set("BaseAPI.BaseUrl", server);

        Run("click closeBtn", "click profileBtn", "wait 1");
        // The server's id for the Facebook test user (the editors' account is 1).
        Assert.Equal("2", Value("LoginHelper.GetLoginUserInfo().Id"));
        Assert.Equal("Test User", Value("LoginHelper.GetLoginUserInfo().Name"));

        // Signed in, the profile button opens the user page; the user has posted nothing yet.
        Run("click profileBtn");
        Assert.Contains("text userName: Test User", Screen);
        Assert.Contains("text nullHint: NO LEVELS YET", Screen);
        Assert.DoesNotContain("refreshBtn", Screen);

        Run("click logoutBtn", "wait 1");
        Assert.Null(Value("LoginHelper.GetLoginUserInfo()"));
        Assert.Contains("refreshBtn", Screen);
        Run("click profileBtn", "wait 1");
        Assert.Equal("2", Value("LoginHelper.GetLoginUserInfo().Id"));
    }

    [Fact]
    public void PlayingAFeedLevelWinsSharesGoesOnAndIsKeptInThePlayedList()
    {
        Run("call HomeController.OnPhotoBattleClick2", "call PhotoFeedCell.OnClick", "wait 1");
        Assert.StartsWith("scene: PhotoBattle", Screen);
        Assert.Equal("1001", Value("SceneNavigator.feedModel.LevelID"));
        Assert.Contains("text countText: 0/3", Screen);
        Assert.Contains("\"playCount\":1}", ServerGet("level/details?id=1001"));

        Run("tap PhotoPictureArea -300 150", "tap PhotoPictureArea 200 -120", "tap PhotoPictureArea 0 0");
        Assert.Contains("text countText: 2/3", Screen);
        Run("tap PhotoPictureArea 350 200", "wait 2");
        Assert.Contains("dialogs: PhotoBattleWinDialog", Screen);
        Assert.Contains("nextBtn, homeBtn, shareBtn", Screen);

        string shared = Shared("click shareBtn");
        Assert.Equal("[native] share: I Bet You Can't Find All Differences! | Come and find! #Find The Differences - Her Secret. http://www.findgame.example/share/level/1001", shared);

        // Next opens the feed's following level (after the last comes the first).
        Run("click nextBtn", "wait 1");
        Assert.Equal("1002", Value("SceneNavigator.feedModel.LevelID"));
        Assert.Contains("text countText: 0/3", Screen);
        Assert.DoesNotContain("PhotoBattleWinDialog", Screen);

        // Next went past the feed's end, so the feed loads anew, each level once, though both the
        // kept answer, now old, and the server's answer come back.
        Run("tap PhotoPictureArea -250 -150", "tap PhotoPictureArea 0 100", "tap PhotoPictureArea 300 0", "wait 2");
        foreach (string kept in Directory.GetFiles(Path.Combine(dataPath, "ApiCache")))
        {
            File.SetLastWriteTimeUtc(kept, DateTime.UtcNow.AddDays(-1));
        }
        Run("click homeBtn", "wait 1");
        Assert.StartsWith("scene: BattleMain", Screen);
        Assert.Equal(2, Count("text authorText: Editor"));

        // The played list of the signed-in player shows both levels.
        Run("click profileBtn", "wait 1", "click profileBtn", "click playedBtn", "wait 1");
        Assert.Equal(2, Count("text authorText: Editor"));

        // A level played from that list comes back to it; a tap on its tab, already chosen,
        // leaves the tabs as they are.
        Run("call PhotoFeedCell.OnClick", "wait 1", "tap PhotoPictureArea -250 -150", "tap PhotoPictureArea 0 100",
            "tap PhotoPictureArea 300 0", "wait 2", "click homeBtn", "wait 1");
        Assert.Contains("buttons: myLevelBtn, playedBtn", Screen);
        var playedTab = ((dynamic)Field(Find("UserInfoBar"), "playedBtn")).image.rectTransform;
        playedTab.sizeDelta = Activator.CreateInstance(playedTab.sizeDelta.GetType(), 300f, 80f);
        Run("click playedBtn");
        Assert.Equal(80f, (float)playedTab.sizeDelta.y);
    }

    [Fact]
    public void RunningOutOfTimeFailsWithRetryAndBack()
    {
        Run("call HomeController.OnPhotoBattleClick2", "call PhotoFeedCell.OnClick", "wait 90");
        Assert.Contains("dialogs: PhotoBattleFailDialog", Screen);
        Assert.DoesNotContain("PhotoBattleWinDialog", Screen);

        Run("click retryBtn", "wait 1");
        Assert.StartsWith("scene: PhotoBattle", Screen);
        Assert.Contains("text countText: 0/3", Screen);
        Assert.DoesNotContain("PhotoBattleFailDialog", Screen);

        // Back in the feed, scrolled as far towards the level played as the feed goes.
        Run("wait 90", "click backBtn", "wait 1");
        Assert.StartsWith("scene: BattleMain", Screen);
        Assert.Equal(2, Count("text authorText: Editor"));
    }

    [Fact]
    public void MadeLevelIsRefusedUnmarkedThenUploadedWithRetryAndAppearsInTheFeed()
    {
        // The photo the gallery hands over: a PNG the engine writes.
        var texture2D = Value("EngineHost.LiveObjects").GetType().GetElementType().Assembly.GetType("UnityEngine.Texture2D");
        string photo = Path.Combine(dataPath, "photo.png");
        File.WriteAllBytes(photo, (byte[])texture2D.GetMethod("EncodeToPNG").Invoke(Activator.CreateInstance(texture2D, 600, 400), null));
        Set("NativeGallery.PickedPath", photo);

        Run("call HomeController.OnPhotoBattleClick2", "click profileBtn", "wait 1", "back", "wait 1");
        Run("call HomeController.OnEditorClick", "click upPicBtn", "call PicSelectDialog.OnGalleryBtnClick");
        Assert.Contains("dialogs: CutPicDialog", Screen);
        Run("click nextBtn", "wait 1");
        Assert.Contains("text stepInfo: MARK THE DIFFERENCES", Screen);

        Run("click sendBtn");
        Assert.Contains("text title: Please mark the differences before saving levels", Screen);
        Run("click okBtn", "tap AnswerBuild 100 100", "tap AnswerBuild -300 -200", "tap AnswerBuild 300 200", "tap AnswerBuild 310 190");
        Run("click sendBtn");
        Assert.Contains("dialogs: AffirmSendDialog", Screen);

        // The upload fails while the server is out of reach; retry sends it again.
        string server = (string)Value("BaseAPI.BaseUrl");
        Set("BaseAPI.BaseUrl", "http://127.0.0.1:1");
        Run("click sendBtn", "wait 1");
        Assert.Contains("dialogs: UploadResultDialog", Screen);
        Assert.Matches("text txtLevelId: .+\n(?!.*btnShare).*btnRetry", Screen);
        Assert.Throws<AggregateException>(() => ServerGet("level/details?id=1003"));
        Set("BaseAPI.BaseUrl", server);
        Run("click btnRetry", "wait 1");
        Assert.Contains("dialogs: UploadResultDialog", Screen);
        Assert.Matches("text txtLevelId: 1003\n.*btnPlay, btnShare$", Screen);
        Assert.Equal(2, Regex.Matches(ServerGet("level/details?id=1003"), "pos").Count);

        Assert.EndsWith("share/level/1003", Shared("click btnShare", "wait 1"));
        Assert.StartsWith("scene: BattleMain", Screen);
        Run("click refreshBtn", "wait 1");
        Assert.Equal(1, Count("text authorText: Test User"));
        Run("click profileBtn");
        Assert.Equal(1, Count("text authorText: Test User"));
        Assert.DoesNotContain("NO LEVELS YET", Screen);

        // The level plays with the differences marked.
        Run("call PhotoFeedCell.OnClick", "wait 1");
        Assert.Contains("text countText: 0/2", Screen);
        Run("tap PhotoPictureArea 100 100", "tap PhotoPictureArea -300 -200", "wait 2");
        Assert.Contains("dialogs: PhotoBattleWinDialog", Screen);
    }

    [Fact]
    public void LevelsOpenByIdFromSeekAndDeepLinkAndAFeedLevelThatCannotLoadShowsTheFailure()
    {
        Run("call HomeController.OnPhotoBattleClick2", "wait 1");
        string server = (string)Value("BaseAPI.BaseUrl");
        Set("BaseAPI.BaseUrl", "http://127.0.0.1:1");
        Run("call PhotoFeedCell.OnClick", "wait 1");
        Assert.Contains("dialogs: SearchFailureDialog", Screen);
        Run("click closeBtn", "wait 1");
        Assert.StartsWith("scene: BattleMain", Screen);
        Assert.DoesNotContain("SearchFailureDialog", Screen);
        Set("BaseAPI.BaseUrl", server);

        Run("click backBtn", "wait 1", "call HomeController.OnSeekClick", "type inputField 9999", "click enterBtn", "wait 1");
        Assert.StartsWith("scene: Home", Screen);
        Assert.Contains("dialogs: SeekLevelDialog", Screen);
        Assert.DoesNotContain("SearchFailureDialog", Screen);

        Run("type inputField 1002", "click enterBtn", "wait 1");
        Assert.StartsWith("scene: PhotoBattle", Screen);
        Assert.Equal("1002", Value("SceneNavigator.feedModel.LevelID"));
        Run("tap PhotoPictureArea -250 -150", "tap PhotoPictureArea 0 100", "tap PhotoPictureArea 300 0", "wait 2");
        Assert.Contains("dialogs: PhotoBattleWinDialog", Screen);

        Run("call DeepLink.OpenLevel 1001", "wait 1");
        Assert.Equal("1001", Value("SceneNavigator.feedModel.LevelID"));
        Assert.Contains("text countText: 0/3", Screen);
        Assert.DoesNotContain("PhotoBattleWinDialog", Screen);
    }

    [Fact]
    public void ADeepLinkOpensItsLevelFromHome()
    {
        Run("call DeepLink.OpenLevel 1002", "wait 1");
        Assert.StartsWith("scene: PhotoBattle", Screen);
        Assert.Equal("1002", Value("SceneNavigator.feedModel.LevelID"));
        Assert.Contains("text countText: 0/3", Screen);

        // A level whose pictures are twice as wide as high shows them so.
        var texture2D = Value("EngineHost.LiveObjects").GetType().GetElementType().Assembly.GetType("UnityEngine.Texture2D");
        AddLevels(1, (byte[])texture2D.GetMethod("EncodeToPNG").Invoke(Activator.CreateInstance(texture2D, 400, 200), null));
        Run("call DeepLink.OpenLevel 1003", "wait 1");
        foreach (dynamic go in (IEnumerable)Value("EngineHost.LiveObjects"))
        {
            dynamic area = go.GetComponent("PhotoPictureArea");
            if (area != null && go.activeInHierarchy)
            {
                var size = area.rawImage.rectTransform.sizeDelta;
                Assert.Equal(2f, (float)size.x / (float)size.y, 3);
            }
        }
    }
}
