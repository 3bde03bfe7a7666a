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

    [Fact]
    public void SecondTestStartsFresh()
    {
        Assert.Contains("RewardDialog", Screen);
        Assert.Equal(0, Value("WalletManager.Instance.Coins"));
    }
}
