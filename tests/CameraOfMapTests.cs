/*
 * Checks that CameraOfMap clamps the camera so the view of an orthographic size 9 camera at
 * 1280x720 stays inside the map rectangle. A map smaller than the view is centred instead.
 */
using UnityEngine;
using Xunit;

public class CameraOfMapTests
{
    [Fact]
    public void KeepsTheCameraInsideTheMapForTheScreen()
    {
        EngineHost.Clear();
        Screen.SetResolution(1280, 720, true);
        var go = new GameObject("camera", typeof(Camera));
        go.GetComponent<Camera>().orthographicSize = 9;
        go.transform.position = new Vector3(0, 0, -10);
        go.AddComponent<SceenMatchExtendMode>();
        var map = go.AddComponent<CameraOfMap>();
        EngineHost.RunFrame(0.1f);

        // The screen shows 32 x 18 units.
        map.SetMapRect(new Rect(0, 0, 100, 50));
        // Half the view is 16 by 9, so (-5,-5) is pushed to (16,9).
        map.SetPosition(new Vector2(-5, -5));
        Assert.Equal(new Vector3(16, 9, -10), go.transform.position);
        // x is capped at 100 - 16 = 84, and y 30 is already inside.
        map.SetPosition(new Vector2(200, 30));
        Assert.Equal(new Vector3(84, 30, -10), go.transform.position);
        // y is capped at 50 - 9 = 41.
        map.SetPosition(new Vector2(50, 100));
        Assert.Equal(new Vector3(50, 41, -10), go.transform.position);

        // A map smaller than the screen stays centred.
        map.SetMapRect(new Rect(0, 0, 20, 10));
        // The 20 x 10 map is smaller than 32 x 18, so any target gives its centre (10,5).
        map.SetPosition(new Vector2(3, 3));
        Assert.Equal(new Vector3(10, 5, -10), go.transform.position);
    }
}
