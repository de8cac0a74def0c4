using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class SocialUtilityTests
{
    [Fact]
    public void AuthenticateStartsThePlayGamesPlatformFirst()
    {
        EngineHost.Clear();
        Social.Active = new Local();
        SocialUtility.Initialized = false;
        Assert.False(SocialUtility.Authenticated);

        // The callback hears of the failure, and a later try is not taken for a repeat.
        var results = new List<bool>();
        SocialUtility.Authenticate((ok, msg) => results.Add(ok));
        Assert.True(SocialUtility.Initialized);
        Assert.IsType<PlayGamesPlatform>(SocialUtility.SocialPlatform);
        SocialUtility.Authenticate((ok, msg) => results.Add(ok));
        Assert.Equal(new[] { false, false }, results);
        SocialUtility.Logout();
    }
}
