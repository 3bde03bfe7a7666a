using Xunit;

public class HomeTests : GameTest
{
    [Fact]
    public void HomeOpensAndBackOpensTheQuitDialog()
    {
        Assert.StartsWith("scene: Home", Screen);
        Run("back", "back");
        Assert.Contains("QuitDialog", Screen);
    }
}
