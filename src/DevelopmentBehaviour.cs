/*
 * Provides a lazily created singleton on a GameObject kept across scene loads. It relays every
 * OnGUI call to subscribers of OnGUIEvents and adds or removes an HUDFPS component on request.
 */
using System;
using UnityEngine;

using Mars.Core;

public class DevelopmentBehaviour : MonoBehaviour
{
    private static DevelopmentBehaviour instance;

    /// <summary>
    /// 在UI线程的循环
    /// </summary>    
    public event Action OnGUIEvents;

    public static DevelopmentBehaviour I
    {
        get
        {
            // Unity's overloaded null check treats a destroyed instance as null, so a new
            // GameObject is created in that case.
            if (instance != null)
            {
                return instance;
            }

            GameObject go = new GameObject("Development");
            GameObject.DontDestroyOnLoad(go);

            instance = go.AddComponent<DevelopmentBehaviour>();

            return instance;
        }
    }

    void OnGUI()
    {
        if (OnGUIEvents != null)
        {
            OnGUIEvents();
        }
    }

    public void ShowFps()
    {
        HUDFPS hudFps = gameObject.GetComponent<HUDFPS>();
        if (hudFps)
        {
            return;
        }

        gameObject.AddComponent<HUDFPS>();
    }

    public void HideFps()
    {
        HUDFPS hudFps = gameObject.GetComponent<HUDFPS>();
        if (!hudFps)
        {
            return;
        }

        Destroy(hudFps);
    }
}
