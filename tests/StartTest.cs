/*
 * Checks that startup opens the main menu with its Start, RemoveAds and Shop entries, and with the
 * banner hidden.
 */
using Xunit;

public class StartTest : GameTest
{
    [Fact]
    public void TheStartOpensTheMainMenuWithTheBannerHidden()
    {
        Assert.True(IsOpen("MainMenu"));
        Assert.NotNull(Find("MainMenu/Start"));
        Assert.NotNull(Find("MainMenu/RemoveAds"));
        Assert.NotNull(Find("MainMenu/Shop"));
        Assert.False(BannerShown);
    }
}
