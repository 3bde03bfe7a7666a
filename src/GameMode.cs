/// <summary>
/// Which game the pause dialog sits over; the default is a story level.
/// </summary>
public enum GameMode
{
    Story,
    Battle
}
