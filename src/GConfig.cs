/*
 * Reads configuration files by relative path and turns them into Dbase records. Outside publish
 * builds, ReadBytes first looks for loose files under the project's source and binary config
 * folders. Otherwise, or when no loose file exists, it loads a TextAsset from an asset bundle
 * named after the path's directory, opening each bundle once and keeping it in allAssetBundle
 * until Dispose. The Read*Dbase methods parse those bytes as FastJson binary or UTF-8 JSON and
 * pass the result through Localize.Translate. The dictionary and multi-path variants build on
 * ReadListDbase.
 */
using JsonFx.Json;
using Mars;
using Mars.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public class GConfig
{
    public static GConfig I = new GConfig();
    public static string CfgsOfSourcePath = Application.dataPath + "/Assets/CfgsOfSource/";
    public static string CfgsOfBinaryPath = Application.dataPath + "/Assets/Cfgs/";

    /// <summary>
    /// Bundles opened by ReadBytes, keyed by directory name; their references are never disposed,
    /// so the bundles stay loaded until Dispose.
    /// </summary>
    private Dictionary<string, ResourceReference> allAssetBundle = new Dictionary<string, ResourceReference>();

    public GConfig() { }

    public void Dispose()
    {
        foreach (var item in allAssetBundle)
        {
            // Unload(true) also destroys the objects already loaded from each bundle.
            item.Value.Unload(true);
        }

        allAssetBundle.Clear();
    }

    private void ImportAssetBundle(string abName)
    {
        allAssetBundle.Add(abName, ResourceReference.Create(abName));
    }

    public byte[] ReadMixedEncBytes(string path)
    {
        byte[] data = ReadBytes(path);
        if (data == null)
        {
            return null;
        }

        bool Check;
        byte[] ret = SecurityUtil.MixedDecrypt(data, out Check);
        // A failed check is only logged; the decrypted bytes are returned either way.
        if (!Check)
        {
            LogMgr.Instance.Error("Check {0} failed.", path);
        }
        return ret;
    }

    public byte[] ReadBytes(string path)
    {
        if (path == null)
        {
            return null;
        }

        //获取本地资源
        if (!Platform.IsPublishVersion())
        {
            string pathCfgs;
            // .xlsx and .json paths skip the source folder and only match a binary copy with
            // .bytes appended, e.g. "hero/skill.xlsx" is looked up as
            // Assets/Cfgs/hero/skill.xlsx.bytes.
            if (!path.EndsWith(".xlsx") && !path.EndsWith(".json"))
            {
                //这是两种不一样的文件.
                pathCfgs = CfgsOfSourcePath + path;
                if (File.Exists(pathCfgs))
                {
                    return File.ReadAllBytes(pathCfgs);
                }
            }

            pathCfgs = CfgsOfBinaryPath + path + ".bytes";
            if (File.Exists(pathCfgs))
            {
                return File.ReadAllBytes(pathCfgs);
            }
        }

        // The directory becomes the bundle name and the file name the asset name:
        // "hero/skill.xlsx" loads asset "skill.xlsx" from bundle "hero", and a bare "skill.xlsx"
        // uses bundle "cfg0". ResourceReference.Create keeps only the last directory segment,
        // lowercased.
        string abName = Path.GetDirectoryName(path);
        if (string.IsNullOrEmpty(abName))
        {
            abName = "cfg0";
        }

        ResourceReference assetBundle;
        if (!allAssetBundle.TryGetValue(abName, out assetBundle))
        {
            ImportAssetBundle(abName);
            if (!allAssetBundle.TryGetValue(abName, out assetBundle))
            {
                return null; //不应当走到这里, 因为ImportAssetBundle已经写入到字典去, 这样写是为了兼容ImportAssetBundle无法写入字典的情况
            }
        }

        string assetName = Path.GetFileName(path);
        TextAsset text = assetBundle.Load<TextAsset>(assetName);
        if (text == null)
        {
            return null;
        }
        else
        {
            return text.bytes;
        }
    }

    public string ReadString(string path)
    {
        return ReadString(path, Encoding.UTF8);
    }

    private string ReadString(string path, Encoding encoding)
    {
        byte[] data = ReadBytes(path);
        if (data == null)
        {
            return null;
        }

        return encoding.GetString(data);
    }

    //读略微组织后的对象
    public Dbase ReadDbase(string path)
    {
        byte[] data = ReadBytes(path);
        if (data == null)
        {
            return null;
        }
        Dbase table;
        // IsFastJson tells the binary format apart from plain JSON text, which is decoded as
        // UTF-8.
        if (FastJson.IsFastJson(data))
        {
            table = FastJson.BinaryDeserialize<Dbase>(data);
        }
        else
        {
            table = JsonReader.Deserialize<Dbase>(Encoding.UTF8.GetString(data));
        }
        return Localize.Translate(table);
    }

    public Dictionary<string, Dbase> ReadDictDbase(string path, string key)
    {
        var dbases = ReadListDbase(path);
        if (dbases == null)
        {
            return null;
        }

        Dictionary<string, Dbase> dict = new Dictionary<string, Dbase>();
        foreach (var item in dbases)
        {
            // A key field that is not a string yields a null key and Add throws; a key repeated
            // across records also throws.
            dict.Add(item.Query(key) as string, item);
        }
        return Localize.Translate(dict);
    }

    public Dictionary<string, Dbase> ReadDictDbase(string[] paths, string key)
    {
        // A single path returns ReadDictDbase's own result, which is null if the file is missing.
        // With several paths, missing files are skipped, the result may be empty, and a key found
        // in two files throws.
        if (paths.Length == 1)
        {
            return ReadDictDbase(paths[0], key);
        }

        Dictionary<string, Dbase> result = new Dictionary<string, Dbase>();
        foreach (var path in paths)
        {
            var dict = ReadDictDbase(path, key);
            if (dict == null)
            {
                continue;
            }
            foreach (var kvp in dict)
            {
                result.Add(kvp.Key, kvp.Value);
            }
        }
        return result;
    }

    public Dictionary<int, Dbase> ReadIntDictDbase(string path, string key)
    {
        var dbases = ReadListDbase(path);
        if (dbases == null)
        {
            return null;
        }

        Dictionary<int, Dbase> dict = new Dictionary<int, Dbase>();
        foreach (var item in dbases)
        {
            // The unboxing cast succeeds only when the field holds a boxed int; any other type
            // throws InvalidCastException.
            dict.Add((int)item.Query(key), item);
        }
        return dict;
    }

    public Dictionary<int, Dbase> ReadIntDictDbase(string[] paths, string key)
    {
        if (paths.Length == 1)
        {
            return ReadIntDictDbase(paths[0], key);
        }

        Dictionary<int, Dbase> result = new Dictionary<int, Dbase>();
        foreach (var path in paths)
        {
            var dict = ReadIntDictDbase(path, key);
            if (dict == null)
            {
                continue;
            }
            foreach (var kvp in dict)
            {
                result.Add(kvp.Key, kvp.Value);
            }
        }
        return result;
    }

    public Dbase[] ReadListDbase(string path)
    {
        // The whole path is searched, so a dot in a directory name also suppresses the suffix:
        // "hero/skill" becomes "hero/skill.xlsx", but "v1.2/skill" stays unchanged.
        if (path.IndexOf(".") < 0)//默认后缀名为xlsx
            path = path + ".xlsx";

        byte[] data = ReadBytes(path);
        if (data == null)
        {
            return null;
        }

        Dbase[] ts;
        if (FastJson.IsFastJson(data))
        {
            ts = FastJson.BinaryDeserialize<Dbase[]>(data);
        }
        else
        {
            ts = JsonReader.Deserialize<Dbase[]>(Encoding.UTF8.GetString(data));
        }
        return Localize.Translate(ts);
    }

    public Dbase[] ReadListDbase(string[] paths)
    {
        // One path passes straight through, so a missing file gives null; several paths give an
        // array, empty if none of the files yields records.
        if (paths.Length == 1)
        {
            return ReadListDbase(paths[0]);
        }

        List<Dbase> list = new List<Dbase>();
        foreach (var path in paths)
        {
            Dbase[] d = ReadListDbase(path);
            if (d != null && d.Length != 0)
            {
                list.AddRange(d);
            }
        }
        return list.ToArray();
    }
}
