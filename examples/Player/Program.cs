using System;
using System.IO;
using System.Security.Cryptography;
using Mars.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part, no more: sets the stand-in's paths to a working folder, packs the
/// sample scripts where the roots load them, hands the stand-in the loading dialog's view, builds
/// the launcher scene and then the game scene, runs frames and sends quit. Everything it shows
/// comes through the engine's log.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 3;
        string work = Path.Combine(Path.GetTempPath(), "player-" + Environment.ProcessId);
        Setup(work);

        Debug.Log("Player: launcher scene");
        GameObject[] launcher = LauncherScene();
        RunFrames(frames);

        Debug.Log("Player: game scene");
        foreach (GameObject go in launcher)
        {
            UnityEngine.Object.Destroy(go);
        }
        GameScene();
        RunFrames(frames);

        Debug.Log("Player: quit");
        EngineHost.Quit();
        Directory.Delete(work, true);
        return 0;
    }

    // The engine's paths under a working folder, the streaming assets copied there with the packed
    // scripts, and the loading dialog's view handed to the stand-in as its bundle.
    public static void Setup(string work)
    {
        string streaming = Path.Combine(work, "StreamingAssets");
        CopyFolder(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), streaming);
        EngineHost.DataPath = Path.Combine(work, "Data");
        EngineHost.PersistentDataPath = Path.Combine(work, "Persistent");
        EngineHost.StreamingAssetsPath = streaming;

        PackScripts(streaming + "/abs");
        GameObject view = MakeLauncherDlg();
        EngineHost.SetBundle(streaming + "/abs/launcherdlg", view);
        view.SetActive(true);
    }

    // A "Canvas" and the object with LauncherRootBehaviour.
    public static GameObject[] LauncherScene()
    {
        GameObject canvas = Canvas("Canvas");
        GameObject root = new GameObject("LauncherRoot");
        root.AddComponent<LauncherRootBehaviour>();
        return new[] { canvas, root };
    }

    // A "UILowestCanvas" and the object with GameRootBehaviour.
    public static GameObject GameScene()
    {
        Canvas("UILowestCanvas");
        GameObject root = new GameObject("GameRoot");
        root.AddComponent<GameRootBehaviour>();
        return root;
    }

    static GameObject Canvas(string name)
    {
        GameObject canvas = new GameObject(name, typeof(RectTransform));
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(720, 1280);
        return canvas;
    }

    static void RunFrames(int frames)
    {
        for (int i = 0; i < frames && !EngineHost.HasQuit; i++)
        {
            EngineHost.RunFrame(1 / 60f);
        }
    }

    // The roots read their scripts through GConfig from the cfg1 and cfg2 bundles, mixed-encrypted.
    // The key is made here and now, so the signature check fails, as it does for any unsigned build.
    static void PackScripts(string bundles)
    {
        byte[] dll = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Scripts.dll"));
        string key;
        using (RSA rsa = RSA.Create(1024))
        {
            key = rsa.ToXmlString(true);
        }
        byte[] packed = SecurityUtil.MixedEncrypted(dll, key);
        foreach (string name in new[] { "cfg1", "cfg2" })
        {
            Directory.CreateDirectory(Path.Combine(bundles, name));
            File.WriteAllBytes(Path.Combine(bundles, name, name + ".bytes"), packed);
        }
    }

    // The placeholder view of the loading dialog: a root with LoadingDlg and its outlets, built
    // inactive so that it wakes only as the instances made from it.
    static GameObject MakeLauncherDlg()
    {
        GameObject root = new GameObject("launcherdlg", typeof(RectTransform));
        root.SetActive(false);
        GameObject bg = Child(root, "BG", new Vector2(720, 1280));
        GameObject progBar = Child(root, "ProgBar", new Vector2(600, 40));
        GameObject prog = Child(progBar, "Prog", new Vector2(600, 40));
        prog.AddComponent<Image>();
        GameObject progText = Child(progBar, "ProgText", new Vector2(600, 40));
        progText.AddComponent<Text>();
        GameObject warning = Child(root, "WarningPanel", new Vector2(600, 200));

        OutletInfosBehaviour outlets = root.AddComponent<OutletInfosBehaviour>();
        outlets.OutletInfos.Add(new OutletInfosBehaviour.OutletInfo { Name = "ProgText", ComponentType = "UnityEngine.UI.Text", Object = progText });
        outlets.OutletInfos.Add(new OutletInfosBehaviour.OutletInfo { Name = "Prog", ComponentType = "UnityEngine.UI.Image", Object = prog });
        outlets.OutletInfos.Add(new OutletInfosBehaviour.OutletInfo { Name = "WarningPanel", ComponentType = "UnityEngine.RectTransform", Object = warning });
        outlets.OutletInfos.Add(new OutletInfosBehaviour.OutletInfo { Name = "BG", ComponentType = "UnityEngine.RectTransform", Object = bg });
        root.AddComponent<LoadingDlg>();
        return root;
    }

    static GameObject Child(GameObject parent, string name, Vector2 size)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        ((RectTransform)go.transform).sizeDelta = size;
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void CopyFolder(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }
    }
}
