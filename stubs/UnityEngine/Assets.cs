// Stand-in for UnityEngine.AssetBundle, TextAsset, Resources and AsyncOperation: assets from folders or from the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AsyncOperation
    {
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            data = bytes;
        }

        public byte[] bytes { get { return data; } }
    }

    public class AssetBundle : Object
    {
        readonly Object[] assets;

        AssetBundle(Object[] assets) { this.assets = assets; }

        // The objects the host handed EngineHost.SetBundle for this path; else a folder, whose files
        // become TextAssets named after the files; else null.
        public static AssetBundle LoadFromFile(string path)
        {
            Object[] assets;
            if (EngineHost.bundles.TryGetValue(Path.GetFullPath(path), out assets))
            {
                return new AssetBundle(assets);
            }
            if (!Directory.Exists(path))
            {
                return null;
            }
            string[] files = Directory.GetFiles(path);
            Array.Sort(files, StringComparer.Ordinal);
            return new AssetBundle(Array.ConvertAll(files, f => (Object)new TextAsset(Path.GetFileName(f), File.ReadAllBytes(f))));
        }

        // By name, ignoring case.
        public Object LoadAsset(string name) { return LoadAsset<Object>(name); }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)Array.Find(assets, a => a is T && string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase));
        }

        public Object[] LoadAllAssets() { return LoadAllAssets<Object>(); }

        public Object[] LoadAllAssets(Type type) { return Array.FindAll(assets, type.IsInstanceOfType); }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return Array.ConvertAll(Array.FindAll(assets, a => a is T), a => (T)a);
        }

        // The bundle then compares equal to null; with true its assets do too.
        public void Unload(bool unloadAllLoadedObjects)
        {
            destroyed = true;
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in assets)
                {
                    asset.destroyed = true;
                }
            }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> builtin = new Dictionary<string, Object>();

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        // The engine's own resources, such as the font "Arial.ttf", named after the file.
        public static T GetBuiltinResource<T>(string path) where T : Object
        {
            Object resource;
            if (!builtin.TryGetValue(path, out resource))
            {
                resource = (Object)Activator.CreateInstance(typeof(T));
                resource.name = Path.GetFileNameWithoutExtension(path);
                builtin.Add(path, resource);
            }
            return (T)resource;
        }
    }
}
