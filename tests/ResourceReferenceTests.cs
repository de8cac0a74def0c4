/*
 * Tests bundle sharing through ResourceReference. References to the same bundle name share one
 * loaded bundle and its assets until every reference is disposed and unused assets are unloaded.
 * ResourceEx loads main assets and shaders, and logs a message when a bundle is missing.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ResourceReferenceTests
{
    [Fact]
    public void SharesBundleByReferenceAndUnloadsUnused()
    {
        EngineHost.Clear();
        string dir = Directory.CreateTempSubdirectory().FullName;
        EngineHost.StreamingAssetsPath = dir;
        Directory.CreateDirectory(dir + "/abs/pack");
        File.WriteAllText(dir + "/abs/pack/a.txt", "A");

        // Pack.unity3d and pack name the same bundle under abs/pack, and asset names match
        // regardless of case.
        ResourceReference r1 = ResourceReference.Create("Pack.unity3d");
        TextAsset a = r1.Load<TextAsset>("a.txt");
        ResourceReference r2 = ResourceReference.Create("pack");
        Assert.Same(a, r2.Load("A.TXT"));
        Assert.Equal(new[] { a }, r2.LoadAll<TextAsset>());

        r1.Dispose();
        ResourceReference.UnloadUnusedAssets();
        // r2 still holds the bundle, so the asset is not reloaded.
        Assert.Same(a, r2.Load("a.txt"));

        r2.Dispose();
        ResourceEx.UnloadUnusedAssets();
        ResourceReference r3 = ResourceReference.Create("pack");
        // With no reference left, the bundle was unloaded: a new load gives a new object while the
        // old one is still alive.
        Assert.NotSame(a, r3.Load("a.txt"));
        Assert.True(a);

        r3.Unload(true);
        // Unload(true) empties r3, but a fresh reference loads the bundle again.
        Assert.True(r3.Load("a.txt") == null);
        ResourceReference r4 = ResourceReference.Create("pack");
        Assert.True(r4.Load("a.txt") != null);
        r3.Dispose();
        r4.Dispose();
        ResourceReference.UnloadUnusedAssets();
    }

    [Fact]
    public void ResourceExLoadsMainAssetAndShaders()
    {
        EngineHost.Clear();
        string dir = Directory.CreateTempSubdirectory().FullName;
        EngineHost.StreamingAssetsPath = dir;
        var dialog = new GameObject("dialog");
        var shader = new Shader { name = "Blur" };
        EngineHost.SetBundle(dir + "/abs/dialog", dialog);
        EngineHost.SetBundle(dir + "/abs/shaders", shader, new Font());

        Assert.Same(dialog, ResourceEx.LoadMainAsset<GameObject>("dialog"));
        // The main asset is a GameObject, so asking for a Font gives null.
        Assert.Null(ResourceEx.LoadMainAsset<Font>("dialog"));
        ResourceEx.LoadShaderPermanent("shaders");
        ResourceEx.LoadShaderPermanent("shaders");
        Assert.Same(shader, ResourceEx.FindShader("Blur"));
        Assert.Null(ResourceEx.FindShader("Missing"));
    }

    [Fact]
    public void MissingBundleLogsAndGivesNull()
    {
        EngineHost.Clear();
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Assert.Null(ResourceEx.LoadMainAsset("nothing_here"));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Can't find named nothing_here assets.", log.ToString());
    }
}
