using System.Collections.Generic;
using Xunit;

public class AdsHelperTests
{
    [Fact]
    public void InitializesAndShowsFailedWhenNoAdIsReady()
    {
        AdsHelper.InitAds("game", true);
        Assert.True(AdsHelper.IsInitialized);
        Assert.False(AdsHelper.IsReady());

        var results = new List<int>();
        AdsHelper.Show(results.Add);
        AdsHelper.Show("rewardedVideo", results.Add);
        Assert.Equal(new[] { 0, 0 }, results);
    }
}
