/*
 * A feed screen that shows either a photo list canvas or a user list canvas. OnlineGameManager's
 * current list type picks which one at start, and the two top bars' jump callbacks switch between
 * them, each calling CheckLoad on the lists that become visible. The back key and the back button
 * both go to the home scene. For upload users it also requests ApiMatch and fills
 * LoginHelper.UploadUserIDs from the reply.
 */
using SimpleJSON;
using UnityEngine;

public class BattleMainController : BaseController
{
	[SerializeField]
	private Canvas photoListBar;

	[SerializeField]
	private Canvas userListBar;

	[SerializeField]
	private BasePhotoList photoLevelList;

    [SerializeField]
    private BasePhotoList historyList;

    [SerializeField]
    private BasePhotoList postsList;

	[SerializeField]
	private BaseFeedTopBar photoTopBar;

	[SerializeField]
	private BaseFeedTopBar userTopBar;

	[SerializeField]
	private UserInfoBar userInfoBar;


    void Start ()
    {
	    InitPage();
        photoTopBar.jumpCallBack = () =>
        {
            photoListBar.gameObject.SetActive(false);
            userListBar.gameObject.SetActive(true);
            historyList.CheckLoad();
            postsList.CheckLoad();
        };

        userTopBar.jumpCallBack = () =>
        {
            photoListBar.gameObject.SetActive(true);
            userListBar.gameObject.SetActive(false);
            photoLevelList.CheckLoad();
        };
        GetUploadLevelsUsers();
    }

	public void OnBackClicked()
	{
		SceneNavigator.GoHome();
	}

	protected override bool HandleBackEvent()
	{
		SceneNavigator.GoHome();
		return true;
	}

    private void InitPage()
    {
        // Any type other than Type_Photo shows the user list and passes that type on to
        // userInfoBar.
        var showType = Singleton<OnlineGameManager>.Instance.GetCurrentListType();
        if (showType == ListType.Type_Photo)
        {
            photoListBar.gameObject.SetActive(true);
            userListBar.gameObject.SetActive(false);
        }
        else
        {
            photoListBar.gameObject.SetActive(false);
            userListBar.gameObject.SetActive(true);
            userInfoBar.InitPage(showType);
        }
    }

	public void OnChallengeClick()
	{
		ChallengeEntrance.Enter(gameObject, this);
	}

    #region 测试数据
    public void GetUploadLevelsUsers()
    {
        if (LoginHelper.isUploadUser)
        {
            var apiMatch = new ApiMatch(gameObject);
            // Success and cache restore share one handler; TestUserReturn keeps only whichever
            // reply fills the ID list first.
            apiMatch.OnSuccess = s =>
            {
                TestUserReturn(s);
            };
            apiMatch.OnCacheRestore = s =>
            {
                TestUserReturn(s);
            };
            apiMatch.OnError = s =>
            {
                Debug.Log("Get upload users error!");
            };
            apiMatch.Request();
        }
    }

    private void TestUserReturn(string data)
    {
        // Returns at once if IDs are already present, so a cached reply followed by a fresh one
        // adds nothing twice. Otherwise it reads userId from each entry of data.lists in the reply
        // JSON.
        if (LoginHelper.UploadUserIDs.Count > 0)
            return;
        JSONArray list = JSONNode.Parse(data)["data"]["lists"].AsArray;
        for (int i = 0; i < list.Count; i++)
        {
            LoginHelper.UploadUserIDs.Add(list[i]["userId"]);
        }
    }
    #endregion
}
