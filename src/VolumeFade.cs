/*
 * Fades an AudioSource's volume linearly, over a given time, from its level at the moment of the
 * call to a target. FadeOut records the start and target levels and resets progress. Update then
 * advances progress by deltaTime over the duration, lerps the volume, and calls onFinish once when
 * progress reaches 1.
 */
using UnityEngine;
using System;
/// <summary>
/// 声音淡出控制
/// </summary>
public class VolumeFade : MonoBehaviour {

    /// <summary>
    /// 控制的音频
    /// </summary>
    public AudioSource audioSource;

    /// <summary>
    /// 目标音量大小
    /// </summary>
    private float targetVolume = 1;
    /// <summary>
    /// 当前的音量大小
    /// </summary>
    private float currentVolume = 1;
    /// <summary>
    /// 淡入淡出过程速度
    /// </summary>
    private float fadeSpeed = 1;
    /// <summary>
    /// 淡入淡出过程进度
    /// </summary>
    private float progress = 1;

    private Action onFinish;

    /// <summary>
    /// 淡出
    /// </summary>
    /// <param name="targetVolume">目标音量大小</param>
    /// <param name="time">淡入淡出时间</param>
    /// <param name="onFinish">淡入淡出过程结束回调</param>
    public void FadeOut(float targetVolume, float time , Action onFinish = null)
    {
        if(null == audioSource)
        {
            return;
        }
        this.onFinish = onFinish;
        // The target is clamped to 0..1, and a time of zero or less becomes 1 ms so fadeSpeed
        // stays finite.
        if (targetVolume < 0)
        {
            targetVolume = 0;
        }
        if(targetVolume > 1)
        {
            targetVolume = 1;
        }
       if(time <= 0)
        {
            time = 0.001f;
        }
        this.targetVolume = targetVolume;
        currentVolume = audioSource.volume;
        progress = 0;
        fadeSpeed = 1 / time;
    }



   
    void Update () {
        //render the fading
        if (null != audioSource && progress < 1)
        {
            // Example: a time of 2 s gives fadeSpeed 0.5, so at 60 fps progress grows about 0.0083
            // per frame and finishes after about 120 frames; Lerp clamps any overshoot past 1.
            progress += Time.deltaTime * fadeSpeed;
            float volume = Mathf.Lerp(currentVolume, targetVolume, progress);
            audioSource.volume = volume;
            //音频淡入淡出表现过程结束后，执行回调
            if (progress >= 1)
            {
                if(onFinish != null)
                onFinish();
            }
        }
    }
}
