/*
 * Drives DestoryOnPlayEnd and CombatAnimEvent through fake engine frames. The first removes its
 * object when its effects finish; the second forwards an animation event to a callback.
 */
using UnityEngine;
using Xunit;

public class DestoryOnPlayEndTests
{
    [Fact]
    public void DestroysItsObjectWhenParticlesStopElseWhenTheAnimatorEnds()
    {
        EngineHost.Clear();
        var fx = new GameObject("fx", typeof(Animator));
        fx.GetComponent<Animator>().currentState.normalizedTime = 1;
        var sparks = UiTest.Child(fx, "sparks", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        UiTest.Child(fx, "smoke", typeof(ParticleSystem));
        // The animator is already at its end, but a child particle system still plays, so the
        // object must stay. The smoke system counts as stopped from the start.
        sparks.isStopped = false;
        fx.AddComponent<DestoryOnPlayEnd>();
        EngineHost.RunFrame(0.1f);
        // Unity's bool conversion turns false once an object is destroyed.
        Assert.True(fx);
        sparks.isStopped = true;
        EngineHost.RunFrame(0.1f);
        Assert.False(fx);

        var hit = new GameObject("hit", typeof(Animator));
        Animator animator = hit.GetComponent<Animator>();
        // With no particle systems the animator decides; the component switches it back on and
        // waits until normalized time reaches 1.
        animator.enabled = false;
        animator.currentState.normalizedTime = 0.9f;
        hit.AddComponent<DestoryOnPlayEnd>();
        EngineHost.RunFrame(0.1f);
        Assert.True(animator.enabled);
        Assert.True(hit);
        animator.currentState.normalizedTime = 1;
        EngineHost.RunFrame(0.1f);
        Assert.False(hit);
    }
}

public class CombatAnimEventTests
{
    [Fact]
    public void AnimationEventRaisesTheCallback()
    {
        EngineHost.Clear();
        var animEvent = new GameObject("fighter").AddComponent<CombatAnimEvent>();
        // Calling before a callback is set must not throw.
        animEvent.OnStartCombatAnimFinish();
        int raised = 0;
        animEvent.OnStartCombatEvent = () => raised++;
        // The message is delivered by name, as an animation event would be.
        EngineHost.Send(animEvent, "OnStartCombatAnimFinish");
        Assert.Equal(1, raised);
    }
}
