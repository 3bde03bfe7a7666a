using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Gets a photo battle level ready: asks the server for the level's config, downloads its two
/// pictures, hands the config to OnlineGameManager, then calls back. Any failure calls onError
/// instead.
/// </summary>
public class LoadingPhotoGame
{
    /// <summary>
    /// Loads the level after feedModel in the list and makes it the current one; after the last
    /// level comes the first again. With no list there is nothing to load.
    /// </summary>
    public void LoadEnter(List<PhotoFeedModel> feedModels, ref PhotoFeedModel feedModel, MonoBehaviour mono, Action onCompleted, Action onError)
    {
        if (feedModels == null || feedModels.Count == 0)
        {
            if (onError != null)
            {
                onError();
            }
            return;
        }
        int index = feedModels.IndexOf(feedModel);
        feedModel = feedModels[(index + 1) % feedModels.Count];
        LoadEnter(feedModel.LevelID, mono, onCompleted, onError);
    }

    public void LoadEnter(string levelId, MonoBehaviour mono, Action onCompleted, Action onError)
    {
        LoadingDialog.StartLoading();
        // A kept answer and a fresh one may both come back; only the first is used.
        bool answered = false;
        Action<string> onConfig = data =>
        {
            if (answered)
            {
                return;
            }
            answered = true;
            LevelResConfig config = LevelResConfig.Parse(JSONNode.Parse(data)["data"]);
            if (config == null)
            {
                Fail(onError);
                return;
            }
            config.LevelId = levelId;
            LoadPictures(config, mono, onCompleted, onError);
        };
        ApiPlayInfo request = new ApiPlayInfo(mono.gameObject);
        request.OnSuccess = onConfig;
        request.OnCacheRestore = onConfig;
        request.OnError = error =>
        {
            if (answered)
            {
                return;
            }
            answered = true;
            Fail(onError);
        };
        request.Request(levelId);
    }

    private void LoadPictures(LevelResConfig config, MonoBehaviour mono, Action onCompleted, Action onError)
    {
        int loaded = 0;
        bool failed = false;
        for (int i = 0; i < config.Pictures.Count; i++)
        {
            LoadAssetManager.Instance.RequestPicAsset(config, mono, i, () =>
            {
                loaded++;
                if (loaded == config.Pictures.Count)
                {
                    Enter(config, onCompleted);
                }
            }, () =>
            {
                if (!failed)
                {
                    failed = true;
                    Fail(onError);
                }
            });
        }
    }

    /// <summary>
    /// Runs once every picture's texture is stored in the config.
    /// </summary>
    private void Enter(LevelResConfig config, Action onCompleted)
    {
        LoadingDialog.EndLoading(false);
        OnlineGameManager.Instance.SetOnlineType(OnlineType.CommonLevle);
        OnlineGameManager.Instance.SetLevelResConfig(config);
        // A level opened by id, not from a list, becomes the current level too.
        if (SceneNavigator.feedModel.LevelID != config.LevelId)
        {
            SceneNavigator.feedModel = new PhotoFeedModel { LevelID = config.LevelId };
        }
        if (onCompleted != null)
        {
            onCompleted();
        }
    }

    private void Fail(Action onError)
    {
        LoadingDialog.EndLoading(false);
        if (onError != null)
        {
            onError();
        }
    }
}
