/// <summary>
/// Where the quit-game confirmation goes once the heart is paid.
/// </summary>
public enum QuitGameTargetType
{
    GoHome,
    GoToList
}
