/*
 * Drives a TimeButton through a countdown on test-owned game and local clocks. While it waits, the
 * button is disabled, ignores clicks and shows the time left in its label; when the wait ends, it
 * enables itself with its set text. Tick moves both clocks and runs one engine frame together, so
 * the component sees time pass as in a running game.
 */
using System;
using Mars.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game and local clocks are process-wide: the test drives its own and puts them back.
public class TimeButtonTests : IDisposable
{
    readonly DateMgr savedGame = DateMgr.Game, savedLocal = DateMgr.Local;
    /// <summary>
    /// Fake clock readings in seconds; the DateMgr delegates return them as they are and times
    /// 1000.
    /// </summary>
    long server = 1700000000, local = 5000;

    public TimeButtonTests()
    {
        DateMgr.Game = new DateMgr(0, () => server, () => server * 1000);
        DateMgr.Local = new DateMgr(0, () => local, () => local * 1000);
    }

    public void Dispose()
    {
        DateMgr.Game = savedGame;
        DateMgr.Local = savedLocal;
    }

    void Tick(int seconds)
    {
        server += seconds;
        local += seconds;
        EngineHost.RunFrame(seconds);
    }

    [Fact]
    public void CountsDownToTheDeadlineThenEnablesItself()
    {
        EngineHost.Clear();
        var go = new GameObject("button", typeof(Button));
        var label = UiTest.Child(go, "label", typeof(Text)).GetComponent<Text>();
        var time = go.AddComponent<TimeButton>();
        var button = go.GetComponent<Button>();
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);
        time.SetInfo(true, "Go", 1);

        // A deadline already in the past leaves the button enabled.
        time.SetWaitingByServerTime(server - 1);
        Assert.True(button.interactable);
        time.SetWaitingByServerTime(server + 65);
        Assert.False(button.interactable);
        // Format 1 shows minutes and seconds, so 65 seconds left reads 01:05.
        Assert.Equal("01:05", label.text);
        UiTest.Click(go);
        Assert.Equal(0, clicks);

        Tick(1);
        Assert.Equal("01:04", label.text);
        Tick(63);
        Assert.Equal("00:01", label.text);
        // After 1 + 63 + 1 = 65 seconds the deadline is reached: the button enables, the label
        // reads "Go" again and the label object is deactivated.
        Tick(1);
        Assert.True(button.interactable);
        Assert.Equal("Go", label.text);
        Assert.False(label.gameObject.activeSelf);
        UiTest.Click(go);
        Assert.Equal(1, clicks);

        // Format 0 shows the seconds left; a new wait replaces the running one.
        time.SetInfo(false, "Go", 0);
        time.SetWaiting(30);
        time.SetWaiting(3);
        Assert.Equal("(3)", label.text);
        Tick(1);
        Assert.Equal("(2)", label.text);
        // Interrupting ends the wait at once, with the same result as reaching the deadline.
        time.InterruptWaiting();
        Assert.True(button.interactable);
        Assert.Equal("Go", label.text);
    }
}
