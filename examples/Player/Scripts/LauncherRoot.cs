using UnityEngine;

namespace Launcher
{
    /// <summary>
    /// The launcher's script root: LauncherRootBehaviour creates it with itself as the argument.
    /// </summary>
    public class LauncherRoot
    {
        public readonly LauncherRootBehaviour Behaviour;

        public LauncherRoot(LauncherRootBehaviour behaviour)
        {
            Behaviour = behaviour;
            Debug.Log("Launcher.LauncherRoot created by " + behaviour.name + ", language " + Localize.Language);
            LoadingDlg.I.SetProgress(50, Localize.GetString("$loading"));
        }
    }
}
