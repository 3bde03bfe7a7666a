/// <summary>
/// Online game manager.线上游戏管理类
/// </summary>
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 线上游戏管理类
/// </summary>
public class OnlineGameManager : Singleton<OnlineGameManager>
{
    /// <summary>
    /// Holds the online type and the level resource config; every level-resource method below
    /// forwards to it unchanged.
    /// </summary>
    OnlineRequest onlineRequest;

    /// <summary>
    /// Holds the photo lists per list type; the list methods below forward to it.
    /// </summary>
    OnlineList onlineList;

    /// <summary>
    /// Both helpers are created once here and live as long as the singleton.
    /// </summary>
    public OnlineGameManager()
    {
        onlineRequest = new OnlineRequest();
        onlineList = new OnlineList();
    }
    #region Level Res Manager
    public void SetOnlineType(OnlineType type)
    {
        onlineRequest.SetOnlineType(type);
    }

    public OnlineType GetOnlineType()
    {
        return onlineRequest.GetOnlineType();
    }

    public void SetLevelResConfig(LevelResConfig config)
    {
        onlineRequest.SetLevelResConfig(config);
    }

    public LevelResConfig GetLevelResConfig()
    {
        return onlineRequest.GetLevelResConfig();
    }

    public void LevelResClear()
    {
        onlineRequest.Clear();
    }

    public void LevelResRevert()
    {
        onlineRequest.Revert();
    }

    public int GetConfigPosCount()
    {
        return onlineRequest.GetConfigPosCount();
    }
    #endregion Level Res 
    #region List Level List Managet
    public ListType GetCurrentListType()
    {
        return onlineList.GetCurrentListType();
    }

    /// <summary>
    /// A null type is passed through to onlineList unchanged.
    /// </summary>
    public ListModel GetListData(ListType? type = null)
    {
        return onlineList.GetListData(type);
    }

    public void SetListData(ListType type, BasePhotoList list)
    {
        onlineList.SetListData(type, list);
    }

    public void AddFeedModels(ListType type, List<PhotoFeedModel> list)
    {
        onlineList.AddFeedModels(type, list);
    }
    #endregion
}
