/*
 * Tracks challenge scores. GetRewardCount uses integer division, so a Score of 25 with a
 * RewardScore of 10 yields 2.
 */
using UnityEngine;

public class ChallengeScore
{
    public int Score { get; set; }

    public int BestScore { get; set; }

    public int RewardScore { get; set; }

    public bool IsAchievedReward()
    {
        return Score >= RewardScore;
    }

    public int GetRewardCount()
    {
        return Score / RewardScore;
    }
}
