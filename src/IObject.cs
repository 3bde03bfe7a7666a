/// <summary>
/// An entry of a challenge run's score list, as a failure dialog's context carries it.
/// </summary>
public interface IObject
{
}
