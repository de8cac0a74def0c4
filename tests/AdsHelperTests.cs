/*
 * Calls Show once without and once with a placement name right after InitAds, and expects each
 * call to report 0 to its callback.
 */
using System.Collections.Generic;
using Xunit;

public class AdsHelperTests
{
    [Fact]
    public void ShowReportsFailedWhenNoAdIsReady()
    {
        AdsHelper.InitAds("game", true);

        var results = new List<int>();
        AdsHelper.Show(results.Add);
        AdsHelper.Show("rewardedVideo", results.Add);
        Assert.Equal(new[] { 0, 0 }, results);
    }
}
