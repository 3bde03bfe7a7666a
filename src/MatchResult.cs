/// <summary>
/// What a tap on a picture hit: a new difference, one already found, or nothing.
/// </summary>
public enum MatchResult
{
    Wrong,
    Correct,
    AlreadyMatched
}
