/*
 * Sums unscaled frame time and counts frames until updateInterval seconds pass, then turns frames
 * per second into the label that OnGUI draws until the next refresh.
 */
using UnityEngine;

/// <summary>
/// 帧率显示: 每 updateInterval 秒统计一次平均帧率, 画在屏幕左上角(DevelopmentBehaviour.ShowFps/HideFps 开关)
/// </summary>
public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private float accum;
    private int frames;
    private string fps = string.Empty;

    void Update()
    {
        accum += Time.unscaledDeltaTime;
        ++frames;
        if (accum >= updateInterval)
        {
            // For example, 31 frames over 0.51 seconds gives 60.8 FPS.
            fps = string.Format("{0:F1} FPS", frames / accum);
            accum = 0;
            frames = 0;
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(5, 5, 100, 20), fps);
    }
}
