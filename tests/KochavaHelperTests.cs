using Xunit;

public class KochavaHelperTests
{
    [Fact]
    public void InitWithDefaultChoosesTheGuidAndConfiguresTheTracker()
    {
        var settings = Kochava.Tracker.settings;
        KochavaHelper.InitWithDefault("guid-1");
        Assert.True(Kochava.Tracker.initialized);
        Assert.Equal("guid-1", settings["AppGuid"]);
        Assert.Equal(Kochava.DebugLogLevel.info, settings["LogLevel"]);
        Assert.Equal(string.Empty, settings["PartnerName"]);

        KochavaHelper.InitWithDefault();
        Assert.Equal(KochavaHelper.appGUID_Android, settings["AppGuid"]);

        string android = KochavaHelper.appGUID_Android;
        KochavaHelper.appGUID_Android = string.Empty;
        KochavaHelper.appGUID_UnityEditor = "editor";
        try
        {
            KochavaHelper.InitWithDefault(string.Empty);
            Assert.Equal("editor", settings["AppGuid"]);
        }
        finally
        {
            KochavaHelper.appGUID_Android = android;
            KochavaHelper.appGUID_UnityEditor = string.Empty;
        }

        Assert.NotNull(KochavaHelper.BuildEvent("level_up"));
    }
}
