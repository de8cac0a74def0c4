using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SocialUtilityTests
{
    [Fact]
    public void SignInFailsThroughThePlatformAndSignOutWorks()
    {
        EngineHost.Clear();
        SocialUtility.InitSocialPlatform();
        Assert.True(SocialUtility.Initialized);
        Assert.IsType<PlayGamesPlatform>(SocialUtility.SocialPlatform);

        // The callback hears of the failure, and a later try is not taken for a repeat.
        var results = new List<bool>();
        SocialUtility.Authenticate((ok, msg) => results.Add(ok));
        SocialUtility.Authenticate((ok, msg) => results.Add(ok));
        Assert.Equal(new[] { false, false }, results);
        Assert.False(SocialUtility.Authenticated);

        SocialUtility.Logout();
        Assert.False(SocialUtility.Authenticated);
    }
}
