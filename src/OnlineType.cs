/// <summary>
/// How a photo battle is played: one level picked from a feed, or a daily challenge run of several
/// levels in a row.
/// </summary>
public enum OnlineType
{
    CommonLevle,
    ChallengeLevel
}
