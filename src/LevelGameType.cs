/// <summary>
/// How a hidden level is played; the level data's "type" holds the number.
/// </summary>
public enum LevelGameType
{
    Find = 1,
    Memory = 2,
    Selection = 3
}
