using System;
using UnityEngine;

public class ChallengeTimeOutDialogContext : DialogContext
{
    public bool PlayHintOnFail { get; set; }
    public ChallengeScore ChallengeScore { get; set; }
    /// <summary>
    /// Grants the run's reward, with the hearts flying from the given world position.
    /// </summary>
    public Action<Vector3> RewardCallBack { get; set; }
    public bool CanRevive { get; set; }

    public ChallengeTimeOutDialogContext(int chapter)
    {
    }
}
