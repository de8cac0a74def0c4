using System;
using System.Collections.Generic;
using System.IO;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

// Reaches ILRootBehaviour's registrations without loading a script root.
class TestRoot : ILRootBehaviour
{
    protected override void Start() { }

    public static AppDomain Domain()
    {
        var root = new GameObject("root").AddComponent<TestRoot>();
        root.appdomain = new AppDomain();
        root.InitializeILRuntime();
        return root.appdomain;
    }
}

// A hot-fix script: the tests load this assembly into the ILRuntime stand-in.
public class ScriptRoutine
{
    public IEnumerator<object> Run(List<int> log)
    {
        for (int i = 0; i < 3; i++)
        {
            log.Add(i);
            yield return i;
        }
    }
}

public unsafe class ILRootBehaviourTests
{
    static Vector3 V3(Vector3 v) { return default(Vector3); }
    static Vector2 V2(Vector2 v) { return default(Vector2); }
    static Quaternion Q(Quaternion q) { return default(Quaternion); }

    static readonly List<float> slots = new List<float>();

    // As a redirection does: reads the argument's fields from their stack slots, puts 10, 20, ...
    // in their place and returns the argument as its binder reads it back.
    static StackObject* Slots(ILIntepreter intp, StackObject* esp, IList<object> mStack, CLRMethod method, bool isNewObj)
    {
        StackObject* ret = ILIntepreter.Minus(esp, 1);
        StackObject* fields = (StackObject*)*(long*)&ret->Value;
        slots.Clear();
        for (int i = 1; i <= fields->ValueLow; i++)
        {
            StackObject* field = ILIntepreter.Minus(fields, i);
            slots.Add(*(float*)&field->Value);
            *(float*)&field->Value = i * 10;
        }
        return ILIntepreter.PushObject(ret, mStack, StackObject.ToObject(ret, intp.AppDomain, mStack));
    }

    static object RoundTrip(AppDomain app, string name, object value)
    {
        Assert.True(app.ValueTypeBinders.ContainsKey(value.GetType()));
        var m = (CLRMethod)app.GetType(typeof(ILRootBehaviourTests)).GetMethod(name, 1);
        app.RegisterCLRMethodRedirection(m.Method, Slots);
        return app.Invoke(m, null, value);
    }

    [Fact]
    public void ValueTypesGoThroughTheirBinders()
    {
        EngineHost.Clear();
        var app = TestRoot.Domain();
        Assert.Equal(new Vector3(10, 20, 30), RoundTrip(app, "V3", new Vector3(1, 2, 3)));
        Assert.Equal(new float[] { 1, 2, 3 }, slots);
        Assert.Equal(new Vector2(10, 20), RoundTrip(app, "V2", new Vector2(4, 5)));
        Assert.Equal(new float[] { 4, 5 }, slots);
        Assert.Equal(new Quaternion { x = 10, y = 20, z = 30, w = 40 }, RoundTrip(app, "Q", new Quaternion { x = 6, y = 7, z = 8, w = 9 }));
        Assert.Equal(new float[] { 6, 7, 8, 9 }, slots);
    }

    [Fact]
    public void ScriptIteratorRunsAsCoroutine()
    {
        EngineHost.Clear();
        var app = TestRoot.Domain();
        using (var dll = File.OpenRead(typeof(ScriptRoutine).Assembly.Location))
        {
            app.LoadAssembly(dll);
        }
        var type = (ILType)app.LoadedTypes["ScriptRoutine"];
        var log = new List<int>();
        object routine = app.Invoke(type.GetMethod("Run", 1), app.Instantiate("ScriptRoutine"), log);
        // The script iterator serves CLR code through CoroutineAdapter.
        var adaptor = (IEnumerator<object>)((ILTypeInstance)routine).CLRInstance;
        Assert.IsAssignableFrom<CrossBindingAdaptorType>(adaptor);

        var host = new GameObject("host").AddComponent<UnityBehaviour>();
        app.Invoke(app.GetType(typeof(MonoBehaviour)).GetMethod("StartCoroutine", 1), host, routine);
        Assert.Equal(new[] { 0 }, log);
        Assert.Equal(0, adaptor.Current);
        EngineHost.RunFrame(0.1f);
        EngineHost.RunFrame(0.1f);
        Assert.Equal(new[] { 0, 1, 2 }, log);
        Assert.Single(host.coroutines);
        EngineHost.RunFrame(0.1f);
        Assert.Empty(host.coroutines);
    }

    [Fact]
    public void ConvertorTurnsActionIntoUnityAction()
    {
        EngineHost.Clear();
        var app = TestRoot.Domain();
        int calls = 0;
        var action = (UnityAction)app.DelegateManager.DelegateConvertors[typeof(UnityAction)](new Action(() => calls++));
        action();
        Assert.Equal(1, calls);
    }
}
