/// <summary>
/// The game screen keeps a field of this type; no line reads or sets a value of it.
/// </summary>
public enum GameplayMode
{
}
