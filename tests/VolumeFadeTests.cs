/*
 * Checks VolumeFade moving an AudioSource's volume to a target over a given time and calling back
 * once at the end.
 */
using UnityEngine;
using Xunit;

public class VolumeFadeTests
{
    [Fact]
    public void FadesTheSourceToTheTargetThenCallsBackOnce()
    {
        EngineHost.Clear();
        var go = new GameObject("music", typeof(AudioSource));
        var fade = go.AddComponent<VolumeFade>();
        AudioSource source = fade.audioSource = go.GetComponent<AudioSource>();
        int finished = 0;

        fade.FadeOut(0.2f, 1, () => finished++);
        EngineHost.RunFrame(0.5f);
        // Fading from the default volume of 1 to 0.2 over 1 s gives 0.6 half a second in.
        Assert.Equal(0.6f, source.volume, 4);
        Assert.Equal(0, finished);
        EngineHost.RunFrame(0.5f);
        EngineHost.RunFrame(0.5f);
        Assert.Equal(0.2f, source.volume, 4);
        // The extra frame after the end does not call back again, so the count stays 1.
        Assert.Equal(1, finished);

        // The target is clamped to [0, 1] and no time ends the fade on the next frame.
        fade.FadeOut(-1, 0);
        EngineHost.RunFrame(0.01f);
        Assert.Equal(0, source.volume);
    }
}
