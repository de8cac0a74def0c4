/*
 * Tests the three start-up roots after Program.Setup runs in a fresh work folder. The launcher
 * root shows its dialog and creates its interpreted script. Each frame the game root runs timers,
 * clocks, looper work, frame events and the script, and it passes pause and quit on; LoadingDlg
 * fits and fills its view. StartFixture is shared per test class and holds the work folder and
 * reflection helpers, and each test calls Start first to reset the engine.
 */
using System;
using System.IO;
using System.Reflection;
using ILRuntime.Runtime.Intepreter;
using Mars.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The roots started as the Player starts them: its paths, packed sample scripts and dialog view.
public class StartFixture : IDisposable
{
    /// <summary>
    /// A new GUID gives each fixture its own folder, which Dispose deletes.
    /// </summary>
    public readonly string Work = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid());

    public void Start()
    {
        EngineHost.Clear();
        Program.Setup(Work);
    }

    public static object ScriptOf(ILRootBehaviour root)
    {
        // ScriptRoot is private, so reflection reads it. It holds an ILRuntime ILTypeInstance
        // whose CLRInstance is the script object.
        object script = typeof(ILRootBehaviour).GetField("ScriptRoot", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(root);
        return ((ILTypeInstance)script).CLRInstance;
    }

    public static object Field(object o, string name)
    {
        // Reads a public instance field by name.
        return o.GetType().GetField(name).GetValue(o);
    }

    public static LoadingDlg Dialog(string canvas)
    {
        return GameObject.Find(canvas).GetComponentInChildren<LoadingDlg>();
    }

    public void Dispose()
    {
        EngineHost.Clear();
        Directory.Delete(Work, true);
    }
}

public class LauncherRootBehaviourTests : IClassFixture<StartFixture>
{
    readonly StartFixture start;

    public LauncherRootBehaviourTests(StartFixture start) { this.start = start; }

    [Fact]
    public void ShowsTheDialogAndCreatesTheLauncherScriptWithItsBehaviour()
    {
        start.Start();
        GameObject[] scene = Program.LauncherScene();
        // The second scene object holds the launcher root.
        LauncherRootBehaviour root = scene[1].GetComponent<LauncherRootBehaviour>();

        Assert.NotNull(StartFixture.Dialog("Canvas"));
        // The dialog exists before any frame, but the script is checked only after one.
        EngineHost.RunFrame(0.1f);

        object script = StartFixture.ScriptOf(root);
        Assert.Equal("Launcher.LauncherRoot", script.GetType().FullName);
        Assert.Same(root, StartFixture.Field(script, "Behaviour"));
        Assert.NotNull(root.appdomain);
        // The launcher's dialog bar is half full after that frame.
        Assert.Equal(0.5f, ((Image)LoadingDlg.I.GetComponent<OutletInfosBehaviour>().Get("Prog")).fillAmount);
    }
}

public class GameRootBehaviourTests : IClassFixture<StartFixture>
{
    readonly StartFixture start;

    public GameRootBehaviourTests(StartFixture start) { this.start = start; }

    [Fact]
    public void FramesRunTimersClockLooperEventsAndTheScriptThenPassPauseAndQuit()
    {
        DateMgr savedGame = DateMgr.Game;
        long gameNow = 1000000;
        // The game clock reads gameNow and has no seconds source, so game timers fire only when
        // gameNow moves, not with frame time.
        DateMgr.Game = new DateMgr(0, null, () => gameNow);
        try
        {
            start.Start();
            GameRootBehaviour root = Program.GameScene().GetComponent<GameRootBehaviour>();
            Assert.Same(root, GameRootBehaviour.I);
            Assert.NotNull(StartFixture.Dialog("UILowestCanvas"));
            int updates = 0, lates = 0;
            bool? paused = null;
            bool quit = false;
            root.OnUpdateEvents += () => updates++;
            root.OnLateUpdateEvents += () => lates++;
            root.OnApplicationPauseEvents += p => paused = p;
            root.OnApplicationQuitEvents += () => quit = true;

            EngineHost.RunFrame(0.5f);
            bool timer = false, gameTimer = false, looped = false;
            TimerMgr.Instance.SetTimer("t", 1000, s => timer = true);
            DateMgr.Game.SetTimer("g", 2000, s => gameTimer = true);
            MainLooper.Execute(() => looped = true);
            EngineHost.RunFrame(0.5f);
            Assert.True(looped);
            // Only half a second of frames has passed since the 1000 ms timer was set.
            Assert.False(timer);
            EngineHost.RunFrame(0.6f);
            // 1.1 s has now passed.
            Assert.True(timer);
            // 1.6 s of frames has not moved gameNow, so the 2000 ms game timer still waits.
            Assert.False(gameTimer);
            gameNow += 2000;
            EngineHost.RunFrame(0.1f);

            Assert.True(gameTimer);
            // Four frames ran, and each raised one update and one late update.
            Assert.Equal(4, updates);
            Assert.Equal(4, lates);
            object script = StartFixture.ScriptOf(root);
            Assert.Equal("GameRoot", script.GetType().FullName);
            Assert.Same(root, StartFixture.Field(script, "Behaviour"));
            // The script counted the same four updates.
            Assert.Equal(4, StartFixture.Field(script, "Updates"));

            EngineHost.Pause(true);
            Assert.Equal(true, paused);
            EngineHost.Quit();
            Assert.True(quit);
        }
        finally
        {
            DateMgr.Game = savedGame;
        }
    }
}

public class LoadingDlgTests : IClassFixture<StartFixture>
{
    readonly StartFixture start;

    public LoadingDlgTests(StartFixture start) { this.start = start; }

    [Fact]
    public void ShowFitsTheBackgroundSetsProgressAndWarnsOnlyInChinese()
    {
        start.Start();
        try
        {
            foreach (string lang in new[] { "en", "cn" })
            {
                Localize.Language = lang;
                GameObject canvas = new GameObject("Wide", typeof(RectTransform));
                ((RectTransform)canvas.transform).sizeDelta = new Vector2(1440, 1280);
                LoadingDlg dlg = UnityEngine.Object.Instantiate(ResourceEx.LoadMainAsset<GameObject>("LauncherDlg")).GetComponent<LoadingDlg>();
                dlg.Show(canvas.transform, "Loading");
                dlg.SetProgress(25, "a quarter");

                OutletInfosBehaviour outlets = dlg.GetComponent<OutletInfosBehaviour>();
                Assert.Same(canvas.transform, dlg.transform.parent);
                // The background keeps the canvas width, 1440, and is 2560 high, taller than the
                // 1280 canvas.
                Assert.Equal(new Vector2(1440, 2560), ((RectTransform)outlets.Get("BG")).sizeDelta);
                // Progress 25 gives fill 0.25.
                Assert.Equal(0.25f, ((Image)outlets.Get("Prog")).fillAmount);
                Assert.Equal("a quarter", ((Text)outlets.Get("ProgText")).text);
                Assert.Equal(lang == "cn", ((RectTransform)outlets.Get("WarningPanel")).gameObject.activeSelf);
            }
        }
        finally
        {
            // Language is static, so it is reset for other tests.
            Localize.Language = null;
        }
    }
}
