/*
 * Static shortcuts over ResourceReference for loading assets from asset bundles. The plain Load*
 * methods open a reference, load, and dispose it at once, leaving the bundle open but unreferenced
 * so a later UnloadUnusedAssets can unload it. Because that unload passes false, assets already
 * returned stay alive. The *Permanent methods never dispose their reference, which keeps the
 * bundle's count above zero and the bundle loaded. Shaders loaded through LoadShaderPermanent are
 * indexed by name for FindShader.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class ResourceEx
{
    /// <summary>
    /// Keyed by Shader.name; a later shader with the same name replaces the earlier entry.
    /// </summary>
    private static Dictionary<string, Shader> allShaders = new Dictionary<string, Shader>();

    public static void LoadShaderPermanent(string assetPath)
    {
        Object[] objs = LoadAllPermanent(assetPath);
        if (objs == null)
        {
            return;
        }
        foreach (var item in objs)
        {
            Shader shader = item as Shader;
            if (shader != null)
            {
                allShaders[shader.name] = shader;
            }
        }
    }

    public static Shader FindShader(string shaderName)
    {
        Shader shader;
        // A cached shader is used only if the current GPU supports it. Otherwise, or when it is
        // not cached, Shader.Find decides, and it may return null.
        if (allShaders.TryGetValue(shaderName, out shader) && shader.isSupported)
        {
            return shader;
        }

        shader = Shader.Find(shaderName);

        return shader;
    }

    public static Object LoadMainAsset(string assetPath)
    {
        ResourceReference res = ResourceReference.Create(assetPath);
        Object asset = res.LoadMainAsset();
        // Create reuses a cached bundle, so this only removes this call's reference; the bundle
        // and the asset remain loaded.
        res.Dispose();
        return asset;
    }

    public static T LoadMainAsset<T>(string assetPath) where T : Object
    {
        ResourceReference res = ResourceReference.Create(assetPath);
        T asset = res.LoadMainAsset<T>();
        res.Dispose();
        return asset;
    }

    public static Object Load(string assetPath, string assetName)
    {
        ResourceReference res = ResourceReference.Create(assetPath);
        Object asset = res.Load(assetName);
        res.Dispose();
        return asset;
    }

    public static Object[] LoadAll(string assetPath)
    {
        ResourceReference res = ResourceReference.Create(assetPath);
        Object[] assets = res.LoadAll();
        res.Dispose();
        return assets;
    }

    public static T[] LoadAll<T>(string assetPath) where T : Object
    {
        ResourceReference res = ResourceReference.Create(assetPath);
        T[] assets = res.LoadAll<T>();
        res.Dispose();
        return assets;
    }

    public static Object[] LoadAll(string assetPath, System.Type type)
    {
        ResourceReference res = ResourceReference.Create(assetPath);
        Object[] assets = res.LoadAll(type);
        res.Dispose();
        return assets;
    }

    public static Object LoadMainAssetPermanent(string assetPath)
    {
        ResourceReference res = ResourceReference.Create(assetPath);
        Object asset = res.LoadMainAsset();
        // The reference is dropped without Dispose, so the bundle keeps a count of at least one
        // and ResourceReference.UnloadUnusedAssets never unloads it.
        return asset;
    }

    public static Object LoadPermanent(string assetPath, string assetName)
    {
        ResourceReference res = ResourceReference.Create(assetPath);
        Object asset = res.Load(assetName);
        return asset;
    }

    public static Object[] LoadAllPermanent(string assetPath)
    {
        ResourceReference res = ResourceReference.Create(assetPath);
        Object[] assets = res.LoadAll();
        return assets;
    }

    public static T[] LoadAllPermanent<T>(string assetPath) where T : Object
    {
        ResourceReference res = ResourceReference.Create(assetPath);
        T[] assets = res.LoadAll<T>();
        return assets;
    }

    public static Object[] LoadAllPermanent(string assetPath, System.Type type)
    {
        ResourceReference res = ResourceReference.Create(assetPath);
        Object[] assets = res.LoadAll(type);
        return assets;
    }

    public static AsyncOperation UnloadUnusedAssets()
    {
        return ResourceReference.UnloadUnusedAssets();
    }
}
