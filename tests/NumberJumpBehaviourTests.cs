/*
 * Tests that NumberJumpBehaviour shows a digit as a Chinese numeral and cycles through digits once
 * StartJump is called. StopJump returns the digit last shown, or -1 when not jumping, and the
 * chosen digit then holds.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NumberJumpBehaviourTests
{
    [Fact]
    public void JumpsThroughDigitsOverFramesAndStopsOnTheChosenOne()
    {
        EngineHost.Clear();
        var jump = new GameObject("number", typeof(Text)).AddComponent<NumberJumpBehaviour>();
        var text = jump.GetComponent<Text>();
        EngineHost.RunFrame(0.25f);
        Assert.Equal("零", text.text);
        Assert.Equal(-1, jump.StopJump(3));

        jump.StartJump(10);
        EngineHost.RunFrame(0.125f);
        Assert.Equal("二", text.text);
        EngineHost.RunFrame(0.25f);
        Assert.Equal("七", text.text);

        Assert.Equal(7, jump.StopJump(13));
        Assert.Equal("三", text.text);
        EngineHost.RunFrame(0.25f);
        Assert.Equal("三", text.text);
    }
}
