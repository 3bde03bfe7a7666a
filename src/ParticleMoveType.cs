/// <summary>
/// The side a flying effect bends to on its way to the target.
/// </summary>
public enum ParticleMoveType
{
    LeftUp,
    LeftUpSmall,
    RightUp
}
