using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void LoaderFillsThePoolsAndSwitchesToTheMainMenu()
    {
        TestGame.Start("Loader");
        TestGame.Run(15f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(BlockPool.hasInstance);
        TestGame.AssertNoErrors();
    }
}
