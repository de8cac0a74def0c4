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

    /// <summary>
    /// Created on first access and kept across scene loads.
    /// </summary>
    public static DevelopmentBehaviour I
    {
        get
        {
            if (instance != null)
            {
                return instance;
            }

            GameObject obj = new GameObject("Development");
            GameObject.DontDestroyOnLoad(obj);

            instance = obj.AddComponent<DevelopmentBehaviour>();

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
        // Adds HUDFPS only when it is absent, so repeated calls keep a single overlay.
        HUDFPS tUFPS = gameObject.GetComponent<HUDFPS>();
        if (tUFPS)
        {
            return;
        }

        gameObject.AddComponent<HUDFPS>();
    }

    public void HideFps()
    {
        HUDFPS tUFPS = gameObject.GetComponent<HUDFPS>();
        if (!tUFPS)
        {
            return;
        }

        // Destroy takes effect at the end of the frame, so a ShowFps call in the same frame still
        // finds this component and adds nothing.
        Destroy(tUFPS);
    }
}
