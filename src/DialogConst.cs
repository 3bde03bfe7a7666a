/// <summary>
/// Names of dialog prefabs, as DialogUtil loads them from Resources/Dialogs.
/// </summary>
public static class DialogConst
{
    public const string ChallengePauseDialog = "ChallengePauseDialog";
    public const string ChallengeTimeOutDialog = "ChallengeTimeOutDialog";
    public const string FailureDialog = "FailureDialog";
    public const string GetCoinsDialog = "GetCoinsDialog";
    public const string UnlockHintDialog = "UnlockHintDialog";
}
