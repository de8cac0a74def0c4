/*
 * Boots a script-driven game root from a Unity component. On Start it decides whether scripts run
 * in the ILRuntime interpreter or as native CLR code, works out the script class name, and sets up
 * the global JSON, localization and scheduler state. It then calls LoadAssembly, which takes one
 * of three paths: a type already compiled into the player, an assembly loaded by reflection, or an
 * assembly loaded into an ILRuntime AppDomain. On the interpreted path InitializeILRuntime must
 * run before OnHotFixLoaded. That way every delegate, binder and binding registration exists
 * before the script root is created with this component as its constructor argument.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ILRuntime.Runtime.Enviorment;
using Mono.Cecil.Pdb;
using UnityEngine;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Runtime.Generated;

/// <summary>
/// Base component for roots whose logic lives in a script class; subclasses fill the path and name
/// fields before calling base Start.
/// </summary>
public class ILRootBehaviour : UnityBehaviour
{
    /// <summary>
    /// Read through GConfig.I.ReadMixedEncBytes on both assembly-loading paths, and ignored when
    /// ScriptName already resolves to a compiled type.
    /// </summary>
    [HideInInspector]
    public string AssemblyPath = string.Empty;
    [HideInInspector]
    public string AssemblyPdbPath = string.Empty;
    /// <summary>
    /// Full type name, looked up first with Type.GetType and then in the loaded assembly or in
    /// ILRuntime's LoadedTypes; when empty at Start it is derived from the component's class name.
    /// </summary>
    [HideInInspector]
    public string ScriptName = string.Empty;
    /// <summary>
    /// Overwritten in Start on every platform, so any Inspector value is lost; true selects the
    /// ILRuntime interpreter path in LoadAssembly.
    /// </summary>
    [HideInInspector]
    public bool RunAsIL2CPP = true;
    /// <summary>
    /// Set by LoadAssembly: true when the script runs as native CLR code, false when it runs
    /// interpreted.
    /// </summary>
    [HideInInspector]
    public bool IsJit = false;

    /// <summary>
    /// Assigned here only on the interpreted path, so code touching it should check IsJit first.
    /// </summary>
    public ILRuntime.Runtime.Enviorment.AppDomain appdomain;
    /// <summary>
    /// These three are filled by OnHotFixLoaded and stay unset on both native paths.
    /// </summary>
    protected ILType ScriptRootType;
    protected IMethod ScriptRootUpdateMethod;
    protected object ScriptRoot;

    protected virtual void Start()
    {
        // Only a WebGL player build turns the flag off, which sends it down the reflection-loading
        // path; iOS, Android, the Editor and every other platform use the interpreter.
        if (Application.platform == RuntimePlatform.WebGLPlayer && !Application.isEditor)
        {
            RunAsIL2CPP = false;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer && !Application.isEditor)
        {
            RunAsIL2CPP = true;
        }
        else if (Application.platform == RuntimePlatform.Android && !Application.isEditor)
        {
            RunAsIL2CPP = true;
        }
        else
        {
            RunAsIL2CPP = true;
        }

        if ( string.IsNullOrEmpty(ScriptName) )
        {
            // 引擎类不需要手动设置ScriptName
            string name = GetType().Name;
            // Only the suffix length is removed, without checking it, so the class name must end
            // in "Behaviour": a component named FooBehaviour gets ScriptName "Foo".
            ScriptName = name.Substring(0, name.Length - "Behaviour".Length);
        }

        // These globals are set before LoadAssembly so they already exist when the script root's
        // constructor runs.
        JsonFx.Json.JsonReader.RegisterDefaultObjectType<Mars.Core.Dbase>();
        // 本地化
        Localize.LoadLocalizeCfgs();
        // 需要加载的脚本是整个游戏的大脑
        Mars.Core.Network.Scheduler.I = new MainLooper.Schedulerex();
        // 加载脚本
        LoadAssembly();
    }

    protected virtual void LoadAssembly()
    {
        // A name that is not assembly-qualified is searched only in the calling assembly and
        // mscorlib, so a script compiled alongside this component is found here and no DLL is
        // read.
        Type type = System.Type.GetType(this.ScriptName);
        if (null != type)
        {
            Debug.Log("No dll need, run as fast mode");
            this.IsJit = true;
            // The script class needs a public constructor taking exactly the component's runtime
            // type (for a LauncherRootBehaviour, that type rather than ILRootBehaviour); otherwise
            // GetConstructor returns null and Invoke throws.
            type.GetConstructor(new System.Type[]{ this.GetType() }).Invoke(new object[] { this });
            return;
        }

        if(false == RunAsIL2CPP)
        {
            Debug.Log("Dll need, run as fast mode");

            IsJit = true;

            // The bytes for AssemblyPath are loaded as a real CLR assembly, so the script runs
            // natively rather than interpreted.
            Assembly assembly = System.Reflection.Assembly.Load(GConfig.I.ReadMixedEncBytes(this.AssemblyPath));
            type = assembly.GetType(this.ScriptName);
            type.GetConstructor(new System.Type[] { this.GetType() }).Invoke(new object[] { this });
        }
        else
        {
            Debug.Log("Dll need, run as common mode");
            IsJit = false;
            appdomain = new ILRuntime.Runtime.Enviorment.AppDomain();
            using (System.IO.MemoryStream fs = new System.IO.MemoryStream(GConfig.I.ReadMixedEncBytes(AssemblyPath)))
            {
                Byte[] pdbtext = null;
                if (null != pdbtext)
                {
                    appdomain.LoadAssembly(fs, new System.IO.MemoryStream(pdbtext), new PdbReaderProvider());
                }
                else
                {
                    appdomain.LoadAssembly(fs);
                }
            }
            // Order matters: registrations first, then instantiation of the script root, then the
            // AOT hook.
            this.InitializeILRuntime();
            this.OnHotFixLoaded();
            this.OnFixedAOT();
        }
    }

    protected void OnHotFixLoaded()
    {
        // LoadedTypes is keyed by full type name, and the cast to ILType expects the root to be
        // defined in the loaded assembly.
        ScriptRootType = appdomain.LoadedTypes[this.ScriptName] as ILType;
        ScriptRootUpdateMethod = ScriptRootType.GetMethod("Update", 0, false);
        // ILRuntime picks the constructor matching a single argument and passes this component,
        // mirroring the native paths.
        ScriptRoot = appdomain.Instantiate( this.ScriptName, new object[] { this } );
    }

    protected void InitializeILRuntime()
    {
        // Each RegisterMethodDelegate lets interpreted code build an Action with those parameters,
        // and the matching convertor wraps that Action into the event delegate type Unity expects;
        // the cast inside a convertor must name an already registered signature.
        appdomain.DelegateManager.RegisterMethodDelegate<UnityEngine.Video.VideoPlayer>();
        appdomain.DelegateManager.RegisterDelegateConvertor<UnityEngine.Video.VideoPlayer.EventHandler>((act) =>
        {

            return new UnityEngine.Video.VideoPlayer.EventHandler((source) =>
            {
                ((Action<UnityEngine.Video.VideoPlayer>)act)(source);
            });
        });

        appdomain.DelegateManager.RegisterMethodDelegate<UnityEngine.Video.VideoPlayer, double>();
        appdomain.DelegateManager.RegisterDelegateConvertor<UnityEngine.Video.VideoPlayer.TimeEventHandler>((act) =>
        {

            return new UnityEngine.Video.VideoPlayer.TimeEventHandler((source, seconds) =>
            {
                ((Action<UnityEngine.Video.VideoPlayer, double>)act)(source, seconds);
            });
        });
        appdomain.DelegateManager.RegisterMethodDelegate<UnityEngine.Video.VideoPlayer, long>();
        appdomain.DelegateManager.RegisterDelegateConvertor<UnityEngine.Video.VideoPlayer.FrameReadyEventHandler>((act) =>
        {

            return new UnityEngine.Video.VideoPlayer.FrameReadyEventHandler((source, frameIdx) =>
            {
                ((Action<UnityEngine.Video.VideoPlayer, long>)act)(source, frameIdx);
            });
        });
        appdomain.DelegateManager.RegisterMethodDelegate<UnityEngine.Video.VideoPlayer, string>();
        appdomain.DelegateManager.RegisterDelegateConvertor<UnityEngine.Video.VideoPlayer.ErrorEventHandler>((act) =>
        {

            return new UnityEngine.Video.VideoPlayer.ErrorEventHandler((source, message) =>
            {
                ((Action<UnityEngine.Video.VideoPlayer, string>)act)(source, message);
            });
        });

        //这里做一些ILRuntime的注册
        appdomain.RegisterValueTypeBinder(typeof(Vector3), new Vector3Binder());
        appdomain.RegisterValueTypeBinder(typeof(Quaternion), new QuaternionBinder());
        appdomain.RegisterValueTypeBinder(typeof(Vector2), new Vector2Binder());

        // 注册适配器
        appdomain.RegisterCrossBindingAdaptor(new CoroutineAdapter());

        // 注册委托
		appdomain.DelegateManager.RegisterMethodDelegate<string>();
		appdomain.DelegateManager.RegisterMethodDelegate<UnityEngine.EventSystems.PointerEventData>();
		appdomain.DelegateManager.RegisterFunctionDelegate<long>();
        appdomain.DelegateManager.RegisterFunctionDelegate<int>();
        appdomain.DelegateManager.RegisterFunctionDelegate<bool>();
        appdomain.DelegateManager.RegisterFunctionDelegate<string>();
        appdomain.DelegateManager.RegisterFunctionDelegate<object, string>();
        appdomain.DelegateManager.RegisterFunctionDelegate<UnityEngine.GameObject>();

        appdomain.DelegateManager.RegisterMethodDelegate<UnityEngine.GameObject, object>();
        appdomain.DelegateManager.RegisterMethodDelegate<UnityEngine.GameObject>();
        appdomain.DelegateManager.RegisterMethodDelegate<bool>();
		appdomain.DelegateManager.RegisterMethodDelegate<EnhanceScrollViewItem>();
		appdomain.DelegateManager.RegisterFunctionDelegate<Mars.Core.Dbase, Mars.Core.Dbase, int>();
		appdomain.DelegateManager.RegisterMethodDelegate<int>();
		appdomain.DelegateManager.RegisterMethodDelegate<Mars.Core.RpcConnection, bool, object>();
		appdomain.DelegateManager.RegisterMethodDelegate<Mars.Core.RpcConnection, int, UInt16, Mars.Core.Dbase>();
		appdomain.DelegateManager.RegisterMethodDelegate<Mars.Core.RpcConnection, int, Mars.Core.Dbase>();

		appdomain.DelegateManager.RegisterMethodDelegate<bool, Mars.Core.RpcConnection, string, object>();
		appdomain.DelegateManager.RegisterMethodDelegate<bool, Mars.Core.RpcConnection, string>();
		appdomain.DelegateManager.RegisterFunctionDelegate<Mars.Core.Dbase, bool>();

		appdomain.DelegateManager.RegisterMethodDelegate<ILRuntime.Runtime.Intepreter.ILTypeInstance>();
        appdomain.DelegateManager.RegisterFunctionDelegate<ILRuntime.Runtime.Intepreter.ILTypeInstance, bool>();

		appdomain.DelegateManager.RegisterMethodDelegate<object>();
		appdomain.DelegateManager.RegisterMethodDelegate<object, object>();
		appdomain.DelegateManager.RegisterFunctionDelegate<object>();
		appdomain.DelegateManager.RegisterFunctionDelegate<object, object>();
		appdomain.DelegateManager.RegisterMethodDelegate<object, object, object>();
		appdomain.DelegateManager.RegisterFunctionDelegate<IList<Mars.Core.Dbase>, bool>();

		appdomain.DelegateManager.RegisterMethodDelegate<int, string>();
		// This Func registration backs the Comparison convertor below, which lets List.Sort on
		// script objects accept an interpreted lambda.
		appdomain.DelegateManager.RegisterFunctionDelegate<ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance, int>();
        appdomain.DelegateManager.RegisterDelegateConvertor<Comparison<ILRuntime.Runtime.Intepreter.ILTypeInstance>>((act) =>
        {
            return new Comparison<ILRuntime.Runtime.Intepreter.ILTypeInstance>((x, y) =>
            {
                return ((Func<ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance, int>)act)(x, y);
            });
        });

		// Wraps the Action<object> registered above so interpreted code can hand a callback to
		// System.Threading.Timer.
		appdomain.DelegateManager.RegisterDelegateConvertor<System.Threading.TimerCallback>((act) =>
        {

            return new System.Threading.TimerCallback((state) =>
            {

                ((Action<object>)act)(state);
            });
        });

		// The parameterless Action needs no registration of its own; this convertor turns it into
		// a UnityAction for UI event listeners.
		appdomain.DelegateManager.RegisterDelegateConvertor<UnityEngine.Events.UnityAction>((act) =>
        {

            return new UnityEngine.Events.UnityAction(() =>
            {

                ((Action)act)();
            });
        });

		appdomain.DelegateManager.RegisterDelegateConvertor<UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData>>((act) =>
        {

            return new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData>((arg0) =>
            {

                ((Action<UnityEngine.EventSystems.PointerEventData>)act)(arg0);
            });
        });

		appdomain.DelegateManager.RegisterDelegateConvertor<DG.Tweening.TweenCallback>((act) =>
        {

            return new DG.Tweening.TweenCallback(() =>
            {

                ((Action)act)();
            });
        });

		// The Dbase Comparison and Predicate convertors rely on the Func<Dbase, Dbase, int> and
		// Func<Dbase, bool> registrations earlier in this method.
		appdomain.DelegateManager.RegisterDelegateConvertor<Comparison<Mars.Core.Dbase>>((act) =>
        {

            return new Comparison<Mars.Core.Dbase>((x, y) =>
            {

                return ((Func<Mars.Core.Dbase, Mars.Core.Dbase, int>)act)(x, y);
            });
        });

		appdomain.DelegateManager.RegisterDelegateConvertor<Predicate<Mars.Core.Dbase>>((act) =>
        {

            return new Predicate<Mars.Core.Dbase>((obj) =>
            {

                return ((Func<Mars.Core.Dbase, bool>)act)(obj);
            });
        });

		appdomain.DelegateManager.RegisterDelegateConvertor<UnityEngine.Events.UnityAction<string>>((act) =>
		{

			return new UnityEngine.Events.UnityAction<string>((arg0) =>
			{

				((Action<string>)act)(arg0);
			});
		});

		appdomain.DelegateManager.RegisterFunctionDelegate<string, string, int>();
		// Pairs with the Func<string, string, int> registration just above.
		appdomain.DelegateManager.RegisterDelegateConvertor<Comparison<string>>((act) =>
		{

			return new Comparison<string>((x, y) =>
			{

				return ((Func<string, string, int>)act)(x, y);
			});
		});

		appdomain.DelegateManager.RegisterMethodDelegate<float>();
		// The float, bool and int UnityAction convertors each cast to an Action<T> registered in
		// this method.
		appdomain.DelegateManager.RegisterDelegateConvertor<UnityEngine.Events.UnityAction<float>>((act) =>
		{

			return new UnityEngine.Events.UnityAction<float>((arg0) =>
			{

				((Action<float>)act)(arg0);
			});
		});

		appdomain.DelegateManager.RegisterDelegateConvertor<UnityEngine.Events.UnityAction<bool>>((act) =>
		{

			return new UnityEngine.Events.UnityAction<bool>((arg0) =>
			{

				((Action<bool>)act)(arg0);
			});
		});

		appdomain.DelegateManager.RegisterDelegateConvertor<UnityEngine.Events.UnityAction<int>>((act) =>
		{

			return new UnityEngine.Events.UnityAction<int>((arg0) =>
			{

				((Action<int>)act)(arg0);
			});
		});

		appdomain.DelegateManager.RegisterFunctionDelegate<Mars.Core.PacketReader, Mars.Core.Dbase>();
		appdomain.DelegateManager.RegisterFunctionDelegate<Mars.Core.PacketWriter, Mars.Core.Dbase, byte[]>();
		appdomain.DelegateManager.RegisterMethodDelegate<ILRuntime.Runtime.Intepreter.ILTypeInstance, Mars.Core.Dbase>();
		appdomain.DelegateManager.RegisterFunctionDelegate<ILRuntime.Runtime.Intepreter.ILTypeInstance, int, bool>();
		appdomain.DelegateManager.RegisterFunctionDelegate<ILRuntime.Runtime.Intepreter.ILTypeInstance, bool>();
		appdomain.DelegateManager.RegisterFunctionDelegate<ILRuntime.Runtime.Intepreter.ILTypeInstance, System.Collections.Generic.List<ILRuntime.Runtime.Intepreter.ILTypeInstance>>();
		// The four-argument event convertor below casts to exactly this Action signature, so both
		// must change together.
		appdomain.DelegateManager.RegisterMethodDelegate<int, cn.sharesdk.unity3d.ResponseState, cn.sharesdk.unity3d.PlatformType, System.Collections.Hashtable>();
		appdomain.DelegateManager.RegisterDelegateConvertor<cn.sharesdk.unity3d.ShareSDK.EventHandler>((act) =>
        {

            return new cn.sharesdk.unity3d.ShareSDK.EventHandler((reqID, state, type, data) =>
            {

                ((Action<int, cn.sharesdk.unity3d.ResponseState, cn.sharesdk.unity3d.PlatformType, System.Collections.Hashtable>)act)(reqID, state, type, data);
            });
        });

		// In-app purchasing callbacks: these let script code supply the initialization-failure,
		// purchase-failure and process-purchase handlers.
		appdomain.DelegateManager.RegisterMethodDelegate<UnityEngine.Purchasing.InitializationFailureReason>();
		appdomain.DelegateManager.RegisterMethodDelegate<UnityEngine.Purchasing.Product, UnityEngine.Purchasing.PurchaseFailureReason>();
		appdomain.DelegateManager.RegisterFunctionDelegate<UnityEngine.Purchasing.PurchaseEventArgs, UnityEngine.Purchasing.PurchaseProcessingResult>();
		appdomain.DelegateManager.RegisterMethodDelegate<bool, int>();
		appdomain.DelegateManager.RegisterFunctionDelegate<string, bool>();

        // Installs the generated CLR binding redirections, so interpreted calls into bound CLR
        // methods skip reflection.
        ILRuntime.Runtime.Generated.CLRBindings.Initialize(appdomain);
    }

    /// <summary>
    /// Runs only on the interpreted path, after the script root exists; a subclass can override it
    /// to add more generic instantiations.
    /// </summary>
    protected virtual void OnFixedAOT()
    {
        string[,] matchs = {
            {"(?<={\"_channelUrl\":\")([^\"]+)","http://127.0.0.1:8000"},
        };

        {
            //泛型类只能是AOT的，不能在ILRuntime里实现。因为ILRuntime是通过JIT的方式实现的，而iOS下JIT是不可行的
            Dictionary<System.Int32, UnityEngine.Color> l = new Dictionary<System.Int32, UnityEngine.Color>();
        }
    }
}
