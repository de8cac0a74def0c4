/*
 * Tests AmountRegulator, which pairs an input field with add, subtract and max buttons. Each test
 * builds it under an inactive root so the settings are in place before it wakes. The first test
 * steps, clamps and types values, and checks every value the onValueChanged callback reports. The
 * second holds a LongPressEventTrigger down across engine frames so the value repeats up to the
 * maximum. It then checks that a release followed by a click changes nothing and that a tap steps
 * once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AmountRegulatorTests
{
    // Built as a scene loads it: the settings are in place before Awake.
    static AmountRegulator Make(bool enablePress)
    {
        var root = new GameObject("root");
        root.SetActive(false);
        var go = UiTest.Child(root, "amount");
        // With press enabled, add and subtract get long-press triggers in place of buttons; the
        // max control is a plain Button in both cases.
        Type button = enablePress ? typeof(LongPressEventTrigger) : typeof(Button);
        UiTest.Child(go, "AmountInputer", typeof(InputField));
        UiTest.Child(go, "AddBtn", button);
        UiTest.Child(go, "SubBtn", button);
        UiTest.Child(go, "MaxBtn", typeof(Button));
        var regulator = go.AddComponent<AmountRegulator>();
        regulator.EnablePress = enablePress;
        regulator.ShowMaxButton = true;
        root.SetActive(true);
        return regulator;
    }

    static GameObject Part(AmountRegulator r, string name) { return r.transform.Find(name).gameObject; }

    [Fact]
    public void StepsClampsAndReadsTypedInput()
    {
        EngineHost.Clear();
        var r = Make(false);
        var values = new List<int>();
        r.onValueChanged = values.Add;
        var input = Part(r, "AmountInputer").GetComponent<InputField>();

        // The asserts show the arguments as value 5, maximum 10, minimum 1: Max goes to 10, and -3
        // is clamped up to 1.
        r.SetData(5, 10, 1);
        Assert.Equal("5", input.text);
        UiTest.Click(Part(r, "AddBtn"));
        UiTest.Click(Part(r, "SubBtn"));
        UiTest.Click(Part(r, "MaxBtn"));
        // Add at the maximum leaves 10 and reports nothing, so the list goes from 10 straight to
        // the 1 set below.
        UiTest.Click(Part(r, "AddBtn"));
        Assert.Equal(10, r.Value);
        r.Value = -3;
        Assert.Equal("1", input.text);

        input.text = "7";
        input.onEndEdit.Invoke(input.text);
        Assert.Equal(7, r.Value);
        // "11" is above the maximum and "x" is not a number; each puts back the last value's text
        // and reports nothing.
        foreach (string typed in new[] { "11", "x" })
        {
            input.text = typed;
            input.onEndEdit.Invoke(input.text);
            Assert.Equal("7", input.text);
        }

        // Lowering the maximum below the current 7 pulls the value down to 5 and reports it.
        r.MaxValue = 5;
        Assert.Equal(5, r.Value);
        // The fourth argument set to true makes the field show value/maximum.
        r.SetData(2, 8, 0, true);
        Assert.Equal("2/8", input.text);
        // Setting the lower bound first clamps the 0 it starts from to 1 on the way.
        Assert.Equal(new[] { 1, 5, 6, 5, 10, 1, 7, 5, 2 }, values);
    }

    [Fact]
    public void RepeatsWhileHeldWithinTheBounds()
    {
        EngineHost.Clear();
        var r = Make(true);
        r.SetData(1, 4);
        GameObject add = Part(r, "AddBtn"), sub = Part(r, "SubBtn");
        // Only the add trigger's hold time is changed; half a second of holding starts the repeat.
        add.GetComponent<LongPressEventTrigger>().longTimePressTime = 0.5f;
        EngineHost.RunFrame(0.25f);

        UiTest.Down(add);
        // Eight frames of 0.25 s is two seconds held; starting from 1, the repeat stops at the
        // maximum of 4.
        for (int i = 0; i < 8; i++)
        {
            EngineHost.RunFrame(0.25f);
        }
        Assert.Equal(4, r.Value);

        // The release stops the repeat and the click that follows a long press does nothing.
        UiTest.Up(add);
        r.Value = 2;
        UiTest.Click(add);
        EngineHost.RunFrame(0.25f);
        EngineHost.RunFrame(0.25f);
        Assert.Equal(2, r.Value);

        // The subtract trigger keeps its own hold time, and a tap steps it once, from 2 to 1.
        UiTest.Tap(sub);
        Assert.Equal(1, r.Value);
    }
}
