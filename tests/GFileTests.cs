/*
 * Checks GFile's lookup order: the local patch folder first, then the package. The package is the
 * streaming-assets folder or, on Android, the APK zip. The helper below gives each test a new
 * scene and new folders, and the Android part swaps GFile's cached archive in through reflection.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

public class GFileTests
{
    // A new scene and a new folder holding the local patch folder and the streaming assets GFile reads.
    internal static string UsePatchAndStreamingAssets()
    {
        EngineHost.Clear();
        string dir = Directory.CreateTempSubdirectory().FullName;
        GFile.LocalPatchPath = dir + "/LocalPatch";
        EngineHost.StreamingAssetsPath = dir + "/sa";
        Directory.CreateDirectory(dir + "/LocalPatch");
        Directory.CreateDirectory(dir + "/sa");
        return dir;
    }

    [Fact]
    public void ReadsLocalPatchBeforePackage()
    {
        string dir = UsePatchAndStreamingAssets();
        File.WriteAllText(dir + "/LocalPatch/a.txt", "patch");
        File.WriteAllText(dir + "/sa/a.txt", "streaming a");
        File.WriteAllText(dir + "/sa/b.txt", "streaming b");

        // The patch copy wins; b.txt exists only in streaming assets.
        Assert.Equal("patch", GFile.ReadString("a.txt"));
        Assert.Equal("streaming b", GFile.ReadString("b.txt"));
        Assert.Equal(dir + "/sa/b.txt", GFile.GetFullPath("b.txt"));
        Assert.False(GFile.Exist("c.txt"));
        // A plain file without a signature fails the check.
        Assert.False(GFile.CheckSignurate("b.txt"));

        // On Android the package is the APK at dataPath, which GFile's static constructor opens.
        string apk = dir + "/base.apk";
        using (ZipArchive zip = ZipFile.Open(apk, ZipArchiveMode.Create))
        {
            using (Stream s = zip.CreateEntry("assets/c.txt").Open())
            {
                // A UTF-8 byte order mark precedes the text; ReadString returns the text without
                // the mark.
                s.Write(Encoding.UTF8.GetPreamble());
                s.Write(Encoding.UTF8.GetBytes("apk c"));
            }
        }
        EngineHost.DataPath = apk;
        EngineHost.Platform = RuntimePlatform.Android;
        FieldInfo apkField = typeof(GFile).GetField("apk", BindingFlags.NonPublic | BindingFlags.Static);
        // The static constructor has already run with the earlier settings, so the archive is
        // replaced directly and reset to null afterwards.
        apkField.SetValue(null, RoZipFS.Create(apk));
        try
        {
            Assert.Equal("apk c", GFile.ReadString("c.txt"));
            Assert.Equal("patch", GFile.ReadString("a.txt"));
            // On Android the streaming-assets folder is not consulted, so b.txt is not found.
            Assert.False(GFile.Exist("b.txt"));
            // Entries are named by the APK path, '!' and the entry path; no plain file path can be
            // given for them.
            Assert.Equal(apk + "!assets/c.txt", GFile.GetFullPath("c.txt"));
            Assert.Throws<NotSupportedException>(() => GFile.GetFilePathInPackage("c.txt"));
        }
        finally
        {
            apkField.SetValue(null, null);
        }
    }
}
