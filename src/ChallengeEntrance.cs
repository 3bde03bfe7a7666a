using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// BattleMain's way into the challenge. When the config names a challenge type, that challenge
/// opens; when it leaves the choice to the server, the server's levels of the day are loaded and
/// played one after another in the photo battle.
/// </summary>
public static class ChallengeEntrance
{
    public static void Enter(GameObject gameObject, MonoBehaviour mono)
    {
        var challengeType = (ChallengeType)ConfigController.GetChallengeTypeConfig();
        if (challengeType != ChallengeType.FromServer)
        {
            ChallengeController.challengeType = challengeType;
            SceneNavigator.GotoChallenge();
            return;
        }

        LoadingDialog.StartLoading();
        ApiDailyChallenge request = new ApiDailyChallenge(gameObject);
        request.OnSuccess = data =>
        {
            LoadLevels(JSONNode.Parse(data)["data"]["lists"].AsArray, mono);
        };
        request.OnError = error =>
        {
            Fail();
        };
        request.Request(1);
    }

    /// <summary>
    /// Each level of the day comes in details form; the run starts once all their pictures are in.
    /// </summary>
    private static void LoadLevels(JSONArray lists, MonoBehaviour mono)
    {
        List<LevelResConfig> configs = new List<LevelResConfig>();
        int pictureCount = 0;
        for (int i = 0; i < lists.Count; i++)
        {
            LevelResConfig config = LevelResConfig.Parse(lists[i]);
            config.LevelId = lists[i]["levelId"];
            configs.Add(config);
            pictureCount += config.Pictures.Count;
        }
        if (configs.Count == 0)
        {
            Fail();
            return;
        }

        int loaded = 0;
        bool failed = false;
        foreach (var config in configs)
        {
            for (int i = 0; i < config.Pictures.Count; i++)
            {
                LoadAssetManager.Instance.RequestPicAsset(config, mono, i, () =>
                {
                    loaded++;
                    if (loaded == pictureCount)
                    {
                        mono.StartCoroutine(Begin(configs));
                    }
                }, () =>
                {
                    if (!failed)
                    {
                        failed = true;
                        Fail();
                    }
                });
            }
        }
    }

    /// <summary>
    /// Waits a frame, since the picture manager reports a download before it stores the texture.
    /// </summary>
    private static IEnumerator Begin(List<LevelResConfig> configs)
    {
        yield return null;
        LoadingDialog.EndLoading(false);
        OnlineGameManager.Instance.SetOnlineType(OnlineType.ChallengeLevel);
        OnlineGameManager.Instance.LevelResClear();
        foreach (var config in configs)
        {
            OnlineGameManager.Instance.SetLevelResConfig(config);
        }
        SceneNavigator.GotoPhotoBattle();
    }

    private static void Fail()
    {
        LoadingDialog.EndLoading(false);
        PlatformUtils.ShowToast("The challenge is not available, try again later.");
    }
}
