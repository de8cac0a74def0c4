/*
 * Resolves relative resource paths by checking a writable LocalPatch folder under
 * persistentDataPath first, then falling back to the files shipped with the app. In an Android
 * player the shipped files are read from the APK archive through RoZipFS under an "assets/"
 * prefix. Elsewhere, including the editor, they come from streamingAssetsPath. Byte reads pass
 * through BytesUtil.EscapeBom, while GetFilePathInLocalPatch returns the raw path.
 */
using Mars;
using Mars.Core;
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class GFile
{
    public static string LocalPatchPath;

    /// <summary>
    /// Created only in an Android player and used only behind IsAndroid checks; it stays null
    /// elsewhere.
    /// </summary>
    private static RoZipFS apk;

    static GFile()
    {
        LocalPatchPath = Application.persistentDataPath + "/LocalPatch";

        if (IsAndroid())
        {
            //It only read data from dataPath(base.apk) and don't need any other reference,such as obb files.
            apk = RoZipFS.Create(Application.dataPath);
        }
    }

    static bool IsAndroid()
    {
        // The editor is excluded even with Android as the target, so it reads from the file
        // system.
        return Application.platform == RuntimePlatform.Android && !UnityEngine.Application.isEditor;
    }

    public static byte[] ReadBytes(string path)
    {
        if (ExistInLocalPatch(path))
        {
            return ReadBytesFromLocalPatch(path);
        }
        return ReadBytesFromPackage(path);
    }

    public static string ReadString(string path)
    {
        return ReadString(path, Encoding.UTF8);
    }

    public static string ReadString(string path, Encoding encoding)
    {
        byte[] data = ReadBytes(path);
        // Outside Android, a path found in neither location makes File.ReadAllBytes throw
        // FileNotFoundException before any decoding happens.
        return encoding.GetString(data);
    }

    public static bool Exist(string path)
    {
        return ExistInLocalPatch(path) || ExistInPackage(path);
    }

    private static string GetAssetPath(string path)
    {
        if (IsAndroid())
        {
            return "assets/" + path;
        }
        else
        {
            return Application.streamingAssetsPath + "/" + path;
        }
    }

    public static byte[] ReadBytesFromLocalPatch(string path)
    {
        string localPath = LocalPatchPath + "/" + path;
        return BytesUtil.EscapeBom(path, File.ReadAllBytes(localPath));
    }

    //无论是写还是读, 都要先exist一下
    //注意这个没有escape
    public static string GetFilePathInLocalPatch(string path)
    {
        return LocalPatchPath + "/" + path;
    }

    public static bool ExistInLocalPatch(string path)
    {
        string localPath = LocalPatchPath + "/" + path;
        return File.Exists(localPath);
    }

    public static byte[] ReadBytesFromPackage(string path)
    {
        if (IsAndroid())
        {
            return BytesUtil.EscapeBom(path, apk.ReadFile(GetAssetPath(path)));
        }
        else
        {
            return BytesUtil.EscapeBom(path, File.ReadAllBytes(GetAssetPath(path)));
        }
    }

    public static string GetFilePathInPackage(string path)
    {
        if (IsAndroid())
        {
            // Files inside the APK have no file-system path, so none can be returned here.
            throw new NotSupportedException();
        }
        else
        {
            return GetAssetPath(path);
        }
    }

    public static bool ExistInPackage(string path)
    {
        if (IsAndroid())
        {
            return apk.ExistFile(GetAssetPath(path));
        }
        else
        {
            return File.Exists(GetAssetPath(path));
        }
    }

    public static string GetFullPath(string path)
    {
        string localPath = LocalPatchPath + "/" + path;
        if (File.Exists(localPath))
        {
            return localPath;
        }
        else
        {
            if (IsAndroid())
            {
                // Builds a path into the APK archive: "abs/hero" becomes dataPath +
                // "!assets/abs/hero". ResourceReference passes the result to
                // AssetBundle.LoadFromFile.
                return Application.dataPath + "!assets/" + path;
            }
            else
            {
                return Application.streamingAssetsPath + "/" + path;
            }
        }
    }

    public static bool CheckSignurate(string path)
    {
        byte[] data = ReadBytes(path);
        if (data == null)
        {
            return false;
        }
        return SecurityUtil.RSASignatureDeformatterEx(null, data);
    }
}
