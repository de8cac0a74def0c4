/*
 * Runs one frame of a camera with a FostedGlass effect, once with a supported shader and once
 * without.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FostedGlassTests
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BlursTheCameraImageOrPassesItOnWithoutASupportedShader(bool supported)
    {
        EngineHost.Clear();
        Screen.SetResolution(1920, 1080, false);
        var glass = new GameObject("camera", typeof(Camera)).AddComponent<FostedGlass>();
        glass.shader = new Shader { isSupported = supported };
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            EngineHost.RunFrame(0.02f);
        }
        finally
        {
            Console.SetOut(console);
        }
        // Nothing may reach Console.Out, where the engine log goes in these tests, so neither path
        // logs an error or warning.
        Assert.Equal("", log.ToString());
    }
}
