/*
 * Checks UnityBehaviour's script invokes over engine frames. A one-shot call fires once, after its
 * delay, with its state, and a repeating call fires each interval. The cancel methods stop one
 * callback or all of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UnityBehaviourTests
{
    [Fact]
    public void InvokesScriptCallbacksOverFrames()
    {
        EngineHost.Clear();
        var behaviour = new GameObject("b").AddComponent<UnityBehaviour>();
        var states = new List<object>();
        int repeats = 0;
        Action<object> once = s => states.Add(s);
        Action<object> repeat = s => repeats++;

        behaviour.InvokeScript(once, 1f, "state");
        behaviour.InvokeScriptRepeating(repeat, 0f, 0.5f);
        EngineHost.RunFrame(0.5f);
        Assert.Empty(states);
        // The repeat with delay 0 has fired once in the first half second; the one-shot due at 1 s
        // has not.
        Assert.Equal(1, repeats);
        Assert.True(behaviour.IsScriptInvoking(once));

        EngineHost.RunFrame(0.5f);
        Assert.Equal(new object[] { "state" }, states);
        Assert.Equal(2, repeats);
        // Once it has fired, the one-shot no longer counts as invoking.
        Assert.False(behaviour.IsScriptInvoking(once));

        behaviour.CancelInvokeScript(repeat);
        Assert.False(behaviour.IsScriptInvoking());
        EngineHost.RunFrame(1f);
        Assert.Equal(2, repeats);

        // The freed slots are taken again, and CancelInvokeScript() cancels them all.
        behaviour.InvokeScript(once, 0f);
        behaviour.InvokeScriptRepeating(repeat, 0f, 1f);
        // Both are cancelled before any frame runs, so neither new call fires.
        behaviour.CancelInvokeScript();
        EngineHost.RunFrame(1f);
        Assert.Single(states);
        Assert.Equal(2, repeats);
    }
}
