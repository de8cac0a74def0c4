/*
 * Spins a TurntableDrawBehaviour frame by frame and checks that it speeds up, turns, slows and
 * stops on the asked angle, then calls OnEndTurning.
 */
using UnityEngine;
using Xunit;

public class TurntableDrawBehaviourTests
{
    // Frames of dt until the wheel stops (at most a minute); the frames it took.
    static int Spin(TurntableDrawBehaviour wheel, float dt)
    {
        int frames = 0;
        // Capping the loop at a minute of frames makes a wheel that never stops end the loop with
        // IsTurning still true, instead of looping forever.
        while (wheel.IsTurning && frames < 60 / dt)
        {
            EngineHost.RunFrame(dt);
            frames++;
        }
        return frames;
    }

    [Fact]
    public void SpeedsUpHoldsSlowsAndStopsOnTheAskedSlot()
    {
        EngineHost.Clear();
        var wheel = new GameObject("wheel").AddComponent<TurntableDrawBehaviour>();
        bool ended = false;
        wheel.OnEndTurning = () => ended = true;
        wheel.StartTurn(100);
        EngineHost.RunFrame(1);
        // One second in, the wheel is in state 0, turning at 360 degrees per second.
        Assert.Equal(0, wheel.TurningState);
        Assert.Equal(360, wheel.Speed);
        int frames = Spin(wheel, 1 / 60f);
        Assert.True(ended);
        Assert.InRange(frames, 240, 600);
        Assert.InRange(wheel.GetClockwiseAngle(), 100, 101);
    }

    [Fact]
    public void StopsOnASlotItReachesAcrossTheTopInTheSameFrame()
    {
        EngineHost.Clear();
        var wheel = new GameObject("wheel").AddComponent<TurntableDrawBehaviour>();
        wheel.transform.localEulerAngles = new Vector3(0, 0, 0.5f);
        // Starting half a degree past the top, the wheel must still stop on slot 0 even when a
        // single 1/30 s frame carries it across the top.
        wheel.StartTurn(0, 720, 60, 2, 3, 2);
        Spin(wheel, 1 / 30f);
        Assert.False(wheel.IsTurning);
        Assert.InRange(wheel.GetClockwiseAngle(), 0, 2);
    }
}
