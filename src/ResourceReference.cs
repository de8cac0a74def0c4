/*
 * Keeps one loaded AssetBundle per bundle name and hands out ResourceReference handles that count
 * its users. Create derives the name from the path's file name, lowercased and without extension,
 * and matches it case-insensitively. If no usable entry exists, it loads the bundle from GFile's
 * "abs/" location. Every handle forwards loads to the shared AssetBundleInfo, which records what
 * it loaded. Dispose removes a handle from the count, and UnloadUnusedAssets later unloads and
 * forgets every bundle with no handles before asking Unity to free unused assets.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class ResourceReference
{
    private partial class AssetBundleInfo
    {
        /// <summary>
        /// Cached result of loading the asset named like the bundle; filled by LoadMainAsset or by
        /// Load with that name.
        /// </summary>
        private Object mainAsset;
        private AssetBundle assetBundle;
        /// <summary>
        /// Each distinct non-null asset loaded so far, held once; set to null by Unload(true).
        /// </summary>
        private List<Object> loadedAssets = new List<Object>();
        /// <summary>
        /// Live handles; their count decides whether UnloadUnusedAssets may unload this bundle.
        /// </summary>
        private List<ResourceReference> allReference = new List<ResourceReference>();

        public string bundleName;
        public string assetPath;
        /// <summary>
        /// Set by Unload; Create then builds a new entry instead of reusing this one.
        /// </summary>
        public bool isUnload;

        public AssetBundleInfo(string bundleName, string assetPath, AssetBundle bundle)
        {
            this.bundleName = bundleName;
            this.assetPath = assetPath;
            assetBundle = bundle;
        }

        public int ReferenceCount
        {
            get
            {
                return allReference.Count;
            }
        }

        private void RegisterLoadedAsset(Object asset)
        {
            if (asset == null)
            {
                return;
            }
            if (!loadedAssets.Contains(asset))
            {
                loadedAssets.Add(asset);
            }
        }

        public Object LoadMainAsset()
        {
            if (mainAsset != null)
            {
                return mainAsset;
            }
            // Null when AssetBundle.LoadFromFile failed in Create; every load then returns null.
            if (assetBundle == null)
            {
                return null;
            }
            // The main asset is stored under the bundle name, e.g. "hero" for a bundle created
            // from "UI/Hero.prefab".
            Object asset = assetBundle.LoadAsset(bundleName);
            if (asset == null)
            {
                return null;
            }
            RegisterLoadedAsset(asset);
            this.mainAsset = asset;
            return asset;
        }

        public T LoadMainAsset<T>() where T : Object
        {
            return LoadMainAsset() as T;
        }

        public Object Load(string assetName)
        {
            if (assetBundle == null)
            {
                return null;
            }
            Object asset = assetBundle.LoadAsset(assetName);
            if (asset == null)
            {
                return null;
            }
            // The comparison is case-sensitive against the lowercased bundle name, so only an
            // exact match fills the main-asset cache.
            if (assetName == bundleName)
            {
                mainAsset = asset;
            }
            RegisterLoadedAsset(asset);
            return asset;
        }

        public T Load<T>(string assetName) where T : Object
        {
            if (assetBundle == null)
            {
                return null;
            }
            T asset = assetBundle.LoadAsset<T>(assetName);
            if (asset == null)
            {
                return null;
            }
            if (assetName == bundleName)
            {
                mainAsset = asset;
            }
            RegisterLoadedAsset(asset);
            return asset;
        }

        public Object[] LoadAll(System.Type type)
        {
            if (assetBundle == null)
            {
                return null;
            }
            Object[] array = assetBundle.LoadAllAssets(type);
            if (array == null)
            {
                return null;
            }
            for (int i = 0; i < array.Length; i++)
            {
                Object asset = array[i];
                RegisterLoadedAsset(asset);
            }
            return array;
        }

        public T[] LoadAll<T>() where T : Object
        {
            if (assetBundle == null)
            {
                return null;
            }
            T[] array = assetBundle.LoadAllAssets<T>();
            if (array == null)
            {
                return null;
            }
            for (int i = 0; i < array.Length; i++)
            {
                T asset = array[i];
                RegisterLoadedAsset(asset);
            }
            return array;
        }

        public Object[] LoadAll()
        {
            if (assetBundle == null)
            {
                return null;
            }
            Object[] array = assetBundle.LoadAllAssets();
            if (array == null)
            {
                return null;
            }
            for (int i = 0; i < array.Length; i++)
            {
                Object asset = array[i];
                RegisterLoadedAsset(asset);
            }
            return array;
        }

        public void Unload(bool destoryAllObject)
        {
            // Later calls return here, so the bundle is unloaded at most once.
            if (isUnload)
            {
                return;
            }
            isUnload = true;
            // With true, Unity also destroys every object loaded from the bundle, so the local
            // references are dropped too.
            if (destoryAllObject)
            {
                mainAsset = null;
                loadedAssets = null;
            }
            if (assetBundle != null)
            {
                assetBundle.Unload(destoryAllObject);
            }
        }

        public void Reference(ResourceReference reference)
        {
            // A handle is counted once even if it is registered again.
            if (!allReference.Contains(reference))
            {
                allReference.Add(reference);
            }
        }

        public void CancelReference(ResourceReference reference)
        {
            allReference.Remove(reference);
        }
    }

    private AssetBundleInfo assetBundle;

    /// <summary>
    /// Keys are lowercased names compared without case, so "Hero" and "hero" share one entry.
    /// </summary>
    private static Dictionary<string, AssetBundleInfo> allLoadedAssetBundle = new Dictionary<string, AssetBundleInfo>(System.StringComparer.OrdinalIgnoreCase);

    private ResourceReference(AssetBundleInfo assetBundle)
    {
        this.assetBundle = assetBundle;
        // Each new handle adds one to the count until Dispose.
        this.assetBundle.Reference(this);
    }

    public void Dispose()
    {
        // Only lowers the count; the bundle stays loaded until UnloadUnusedAssets. A second call
        // changes nothing.
        assetBundle.CancelReference(this);
    }

    public void Unload(bool destoryAllObject)
    {
        // Unloads the shared bundle for every handle on it, not just this one.
        assetBundle.Unload(destoryAllObject);
    }

    public Object LoadMainAsset()
    {
        return assetBundle.LoadMainAsset();
    }

    public T LoadMainAsset<T>() where T : Object
    {
        return assetBundle.LoadMainAsset<T>();
    }

    public Object Load(string assetName)
    {
        return assetBundle.Load(assetName);
    }

    public T Load<T>(string assetName) where T : Object
    {
        return assetBundle.Load<T>(assetName);
    }

    public Object[] LoadAll(System.Type type)
    {
        return assetBundle.LoadAll(type);
    }

    public T[] LoadAll<T>() where T : Object
    {
        return assetBundle.LoadAll<T>();
    }

    public Object[] LoadAll()
    {
        return assetBundle.LoadAll();
    }

    static string GetPath(string path)
    {
        // "UI/Hero.prefab" becomes "hero"; directories and extension are dropped.
        path = Path.GetFileNameWithoutExtension(path);
        return path.ToLower();
    }

    static string GetFullPath(string path)
    {
        path = GetPath(path);
        return GFile.GetFullPath("abs/" + path);
    }

    public static ResourceReference Create(string assetPath)
    {
        string bundleName = GetPath(assetPath);
        string bundlePath = GetFullPath(assetPath);

        AssetBundleInfo info;
        // An unloaded entry is replaced; handles still holding the old one keep pointing at it.
        if (!allLoadedAssetBundle.TryGetValue(bundleName, out info) || info.isUnload)
        {
            AssetBundle bundle = AssetBundle.LoadFromFile(bundlePath);
            // A failed load is only logged. The entry is still cached with a null bundle, so later
            // Create calls reuse it until it has no handles and UnloadUnusedAssets drops it.
            if (bundle == null)
            {
                Debug.LogError(string.Format("Can't find named {0} assets.", assetPath));
            }

            info = new AssetBundleInfo(bundleName, assetPath, bundle);
            allLoadedAssetBundle[bundleName] = info;
        }
        return new ResourceReference(info);
    }

    public static AsyncOperation UnloadUnusedAssets()
    {
        // Keys are collected first because removing from a Dictionary while enumerating it throws.
        List<string> unload = new List<string>();
        foreach (var item in allLoadedAssetBundle)
        {
            if (item.Value.ReferenceCount <= 0)
            {
                unload.Add(item.Key);
            }
        }

        foreach (var item in unload)
        {
            AssetBundleInfo assetBundle = allLoadedAssetBundle[item];
            allLoadedAssetBundle.Remove(item);
            // Passing false keeps objects already loaded from the bundle alive;
            // Resources.UnloadUnusedAssets then frees the ones nothing still uses.
            assetBundle.Unload(false);
        }

        return Resources.UnloadUnusedAssets();
    }
}
