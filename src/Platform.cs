/*
 * Holds the design resolution (720 by 1280), the static half-screen sizes that CameraOfMap reads,
 * and app-level calls for quitting and restarting on Android. The half-screen fields have no setup
 * here and must be assigned before they are read.
 */
using UnityEngine;

public class Platform
{
    /// <summary>
    /// 设计时Sketch的高度
    /// </summary>
    public const float DesignHeight = 1280;
    /// <summary>
    /// 设计时Sketch的宽度
    /// </summary>
    public const float DesignWidth = 720;
    /// <summary>
    /// 屏幕宽度的一半
    /// </summary>
    public static float HalfOfScreenWidth;

    /// <summary>
    /// 屏幕高度的一半
    /// </summary>
    public static float HalfOfScreenHeight;

    public static void SetNoBackupFlag(string path)
    {
    }

    /// <summary>
    /// True in any player build and false in the editor.
    /// </summary>
    public static bool IsPublishVersion()
    {
        return !Application.isEditor;
    }


    /// <summary>
    /// 退出日月游戏（非重启）
    /// </summary>
    public static void QuitApplication()
    {
        Application.Quit();
    }
    /// <summary>
    /// 重启日月（非退出）
    /// </summary>
    public static bool RebootApplication()
    {
        var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (unityPlayerClass == null) return false;
        //获取activity
        var activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        if (activity == null) return false;
        //获取SystemInfo类
        var jc = new AndroidJavaClass("com.dorlero.util.SystemInfo");
        if (jc == null) return false;
        //调用函数，需要activity
        int result = jc.CallStatic<int>("Restart", activity);
        return result <= 0;
    }
}
