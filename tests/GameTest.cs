// Each test starts the game as the example does, on a fresh data folder, and stops it after.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly GameHost host = new GameHost();
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        host.Start(dataPath);
    }

    protected string Screen => host.Show();

    protected void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            host.Run(command);
        }
    }

    public void Dispose()
    {
        host.Stop();
        Directory.Delete(dataPath, true);
    }
}
