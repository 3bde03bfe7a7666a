using System.Collections.Generic;

/// <summary>
/// The level configs of the photo battle being played. A common level is one config, read as often
/// as the scene starts; a challenge run queues its configs and hands them out one by one, and null
/// ends the run.
/// </summary>
public class OnlineRequest
{
    private OnlineType onlineType = OnlineType.CommonLevle;

    private List<LevelResConfig> configs = new List<LevelResConfig>();

    /// <summary>
    /// Index of the next config a challenge run hands out.
    /// </summary>
    private int nextIndex;

    public void SetOnlineType(OnlineType type)
    {
        onlineType = type;
    }

    public OnlineType GetOnlineType()
    {
        return onlineType;
    }

    /// <summary>
    /// A common level replaces what was there; a challenge level is queued after the others.
    /// </summary>
    public void SetLevelResConfig(LevelResConfig config)
    {
        if (onlineType == OnlineType.CommonLevle)
        {
            Clear();
        }
        configs.Add(config);
    }

    public LevelResConfig GetLevelResConfig()
    {
        if (onlineType == OnlineType.CommonLevle)
        {
            return configs.Count > 0 ? configs[configs.Count - 1] : null;
        }
        if (nextIndex >= configs.Count)
        {
            return null;
        }
        return configs[nextIndex++];
    }

    public void Clear()
    {
        configs.Clear();
        nextIndex = 0;
    }

    /// <summary>
    /// Starts the run again from its first config.
    /// </summary>
    public void Revert()
    {
        nextIndex = 0;
    }

    /// <summary>
    /// The differences of the challenge levels still to come; a common level has none.
    /// </summary>
    public int GetConfigPosCount()
    {
        int count = 0;
        if (onlineType == OnlineType.ChallengeLevel)
        {
            for (int i = nextIndex; i < configs.Count; i++)
            {
                count += configs[i].ItemsPos.Count;
            }
        }
        return count;
    }
}
