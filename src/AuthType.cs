/// <summary>
/// The sign-in a stored profile came from; it is stored and sent as its int value.
/// </summary>
public enum AuthType
{
    Facebook = 1
}
