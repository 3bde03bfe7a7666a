namespace Common
{
    /// <summary>
    /// Marker: HomeController.cs, LevelsController.cs and PhotoBattleWinDialog.cs import this
    /// namespace, but none of the types they use lives here.
    /// </summary>
    internal static class CommonNamespace
    {
    }
}
