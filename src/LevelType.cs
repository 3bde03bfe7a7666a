/// <summary>
/// The level kind the feed asks the server for: every level, or the levels players made.
/// </summary>
public enum LevelType
{
    LEVEL_TAPE_COMMON = 1,
    LEVEL_TAPE_USER_CREATED = 2
}
