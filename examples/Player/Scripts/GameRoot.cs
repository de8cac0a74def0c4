using UnityEngine;

/// <summary>
/// The game's script root: GameRootBehaviour creates it with itself as the argument and calls
/// Update every frame.
/// </summary>
public class GameRoot
{
    public readonly GameRootBehaviour Behaviour;
    public int Updates;

    public GameRoot(GameRootBehaviour behaviour)
    {
        Behaviour = behaviour;
        Debug.Log("GameRoot created by " + behaviour.name);
    }

    public void Update()
    {
        Updates++;
        LoadingDlg.I.SetProgress(Updates * 10, Localize.GetString("$loading"));
        Debug.Log("GameRoot.Update " + Updates);
    }
}
