/// <summary>
/// The players of a match, as MatchInfoManager holds it.
/// </summary>
public class BattleUsersInfo
{
}
