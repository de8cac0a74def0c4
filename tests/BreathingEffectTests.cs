/*
 * Drives BreathingEffect with engine frames. The scale reaches 1.025 after 0.25 s and 1.05 after
 * 0.75 s, and is back to 1.0 after 1.25 s.
 */
using UnityEngine;
using Xunit;

public class BreathingEffectTests
{
    [Fact]
    public void ScalesUpAndDownWhileEnabledAndHoldsWhenDisabled()
    {
        EngineHost.Clear();
        var breath = new GameObject("heart").AddComponent<BreathingEffect>();
        EngineHost.RunFrame(0.25f);
        Assert.Equal(1.025f, breath.transform.localScale.x, 4);
        EngineHost.RunFrame(0.5f);
        Assert.Equal(new Vector3(1.05f, 1.05f, 1), breath.transform.localScale);
        EngineHost.RunFrame(0.5f);
        Assert.Equal(1.0f, breath.transform.localScale.x, 4);

        // Once disabled, a further half-second frame leaves the scale at 1.0.
        breath.enabled = false;
        EngineHost.RunFrame(0.5f);
        Assert.Equal(1.0f, breath.transform.localScale.x, 4);
    }
}
