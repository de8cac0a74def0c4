/*
 * Tests the ILRuntime bindings the domain registers, calling each method through the domain as a
 * script would. The checks cover static calls with arguments, instance getters and setters, an
 * engine property after a frame, a delegate Invoke, and the getter and setter for a static field.
 */
using System;
using ILRuntime.CLR.Method;
using Mars.Core;
using UnityEngine;
using Xunit;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

public class CLRBindingsTests
{
    // Invokes through the stand-in, which runs the method's registered redirection on its stack.
    static object Call(AppDomain app, Type type, string name, object instance, params object[] args)
    {
        // The method is looked up by name and argument count.
        var m = (CLRMethod)app.GetType(type).GetMethod(name, args.Length);
        // Fails unless the method has a redirection, so the call below goes through the binding
        // itself.
        Assert.True(app.RedirectMap.ContainsKey(m.Method), name);
        return app.Invoke(m, instance, args);
    }

    [Fact]
    public void RedirectionsTakeArgumentsFromTheStackAndPushTheResult()
    {
        EngineHost.Clear();
        var app = TestRoot.Domain();
        // Every binding class found every member it names.
        Assert.Equal(64, app.RedirectMap.Count);
        Assert.Equal(18, app.FieldGetterMap.Count);

        Assert.Equal("a 1 b", Call(app, typeof(StringUtil), "FormatString", null, "a {0} {1}", new object[] { 1, "b" }));
        // 86400 seconds after the epoch is 1970-01-02 00:00, so the extra hour comes from the 3600
        // the DateMgr is built with.
        Assert.Equal("1970-01-02 01:00", Call(app, typeof(DateMgr), "GetTimeDesc", new DateMgr(3600), 86400L, "yyyy-MM-dd HH:mm"));

        var root = new GameObject("tabs");
        // The page sits on a Toggle child, and the UIPages it reports to is on the parent.
        var page = UiTest.Child(root, "tab", typeof(UnityEngine.UI.Toggle)).AddComponent<UIPage>();
        page.Pages = root.AddComponent<UIPages>();
        Assert.Equal(false, Call(app, typeof(UIPage), "get_IsSelected", page));
        Call(app, typeof(UIPage), "SetDefault", page);
        Assert.Equal(true, Call(app, typeof(UIPage), "get_IsSelected", page));

        EngineHost.RunFrame(0.25f);
        Assert.Equal(0.25f, Call(app, typeof(Time), "get_deltaTime", null));

        int got = 0;
        // Delegates are bound too: Action<int>.Invoke passes 7 through to the lambda.
        Call(app, typeof(Action<int>), "Invoke", new Action<int>(v => got = v), 7);
        Assert.Equal(7, got);

        var white = typeof(UIText).GetField("White");
        // White is static, so the instance passed by ref is null.
        object none = null;
        Color old = UIText.White;
        app.FieldSetterMap[white](ref none, new Color(0.5f, 0.5f, 0.5f));
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), app.FieldGetterMap[white](ref none));
        // Puts the shared static back so later tests see the original colour.
        UIText.White = old;
    }
}
