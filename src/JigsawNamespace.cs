namespace Jigsaw
{
    /// <summary>
    /// Marker: SceneNavigator.cs imports this namespace, but none of the types it uses lives here.
    /// </summary>
    internal static class JigsawNamespace
    {
    }
}
