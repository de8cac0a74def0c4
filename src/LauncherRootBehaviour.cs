/*
 * Launcher root component. In Awake it fixes the Windows player window size and shows the loading
 * dialog under the Canvas. In Start it points the base loader at the launcher script and its
 * assembly before running the shared startup.
 */
using Mono.Cecil.Pdb;
using UnityEngine;

public class LauncherRootBehaviour : ILRootBehaviour
{
    GameObject LoadLauncherDlg()
    {
        GameObject prefab = ResourceEx.LoadMainAsset<GameObject>("LauncherDlg");

        GameObject go = Instantiate(prefab);
		go.name = "LauncherDlg";
        Transform parent = GameObject.Find("Canvas").transform;
		go.transform.SetParent(parent, false);
        return go;
    }

    private void Awake()
    {
        if (!UnityEngine.Application.isEditor && (UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer))
        {
            UnityEngine.Screen.SetResolution(360, 640, false);
        }

        LoadingDlg.I.Show(GameObject.Find("Canvas").transform, "LauncherDlg");
    }

	protected override void Start()
	{
		// These are set before base.Start so the name derivation there is skipped and LoadAssembly
		// reads these values.
		AssemblyPath = "cfg1/cfg1.bytes";
		AssemblyPdbPath = "cfg1/cfg10.bytes";
		ScriptName = "Launcher.LauncherRoot";

		base.Start();
    }
}
