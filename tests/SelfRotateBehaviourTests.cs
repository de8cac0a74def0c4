/*
 * Tests that SelfRotateBehaviour turns about z each frame, counterclockwise by default, and stops
 * when disabled.
 */
using UnityEngine;
using Xunit;

public class SelfRotateBehaviourTests
{
    [Fact]
    public void TurnsBySpeedTimesFrameTimeInItsDirection()
    {
        EngineHost.Clear();
        var rotate = new GameObject("spinner").AddComponent<SelfRotateBehaviour>();
        EngineHost.RunFrame(0.25f);
        Assert.Equal(45, rotate.transform.localEulerAngles.z);
        rotate.Clockwise = true;
        EngineHost.RunFrame(0.5f);
        // Half a second clockwise takes 90 degrees off 45, giving -45, which reads as 315.
        Assert.Equal(315, rotate.transform.localEulerAngles.z);
        rotate.IsEnabled = false;
        EngineHost.RunFrame(0.5f);
        Assert.Equal(315, rotate.transform.localEulerAngles.z);
    }
}
