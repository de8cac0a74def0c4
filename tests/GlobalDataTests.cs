using System.IO;
using UnityEngine;
using Xunit;

public class GlobalDataTests
{
    [Fact]
    public void RestoresPropertiesWithLocalPatchAndAndroidKeys()
    {
        string dir = GFileTests.UsePatchAndStreamingAssets();
        File.WriteAllText(dir + "/sa/properties.json", "{\"gd_url\":\"sa\",\"gd_url_android\":\"android\",\"gd_n\":7}");
        File.WriteAllText(dir + "/LocalPatch/properties_local.json.so", "{\"gd_local\":\"patch\"}");

        GlobalData.RestoreFromProperty();
        Assert.Equal("patch", GlobalData.Query("gd_local"));
        Assert.Null(GlobalData.Query("gd_url"));

        File.Delete(dir + "/LocalPatch/properties_local.json.so");
        GlobalData.RestoreFromProperty();
        Assert.Equal("android", GlobalData.Query("gd_url"));
        Assert.Equal(7, GlobalData.Query("gd_n"));
    }
}
