/// <summary>
/// Level content.
/// </summary>
public class ShareLevelContent
{
    /// <summary>
    /// 头
    /// </summary>
    /// <value>The title.</value>
    public string Title { get; set; }

    /// <summary>
    /// 内容
    /// </summary>
    /// <value>The content.</value>
    public string Content { get; set; }
}

/// <summary>
/// 处理IOS 与 Android 第三方消息 点击跳转
/// </summary>
public class DeepLink : MonoSingleton<DeepLink>
{
    /// <summary>
    /// 打开关卡
    /// </summary>
    /// <param name="levelId">Level identifier.</param>
    public void OpenLevel(string levelId)
    {
        // Passes no completion callback; the navigator appends the scene transition itself.
        SceneNavigator.GotoPhotoBattle(levelId, this, null);
    }

    /// <summary>
    /// 生成关卡分享内容
    /// </summary>
    /// <returns>The share level content.</returns>
    /// <param name="levelId">Level identifier.</param>
    public static ShareLevelContent MakeShareContent(string levelId)
    {
        string title = "I Bet You Can't Find All Differences!";
        // The level id is inserted as it is, with no URL encoding.
        string content = string.Format("Come and find! #Find The Differences - Her Secret. http://www.findgame.example/share/level/{0}", levelId);
        ShareLevelContent shareLevelContent = new ShareLevelContent();
        shareLevelContent.Title = title;
        shareLevelContent.Content = content;
        return shareLevelContent;
    }
}
