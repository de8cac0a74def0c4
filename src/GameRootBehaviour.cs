using UnityEngine;
using ILRuntime.Runtime;
using Mars.Core;
using LitJson;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameRootBehaviour : ILRootBehaviour
{
	#region Script Methods.
	/// <summary>
	/// 主线Task事件列表(每帧执行).
	/// </summary>
	public event System.Action OnUpdateEvents;
	/// <summary>
	/// 主线Task事件列表(末尾执行).
	/// </summary>
	public event System.Action OnLateUpdateEvents;
	/// <summary>
	/// 应用退出列表.
	/// </summary>
	public event System.Action OnApplicationQuitEvents;
	/// <summary>
	/// 应用挂起列表.
	/// </summary>
	public event System.Action<bool> OnApplicationPauseEvents;

	#endregion

	#region Mono Methods.
	void Awake()
	{
		I = this;

		// The canvas is looked up by name, not through the UILowestCanvas field; LoadingDlg.I
		// builds the dialog on first access.
		LoadingDlg.I.Show(GameObject.Find("UILowestCanvas").transform, "LogicBackground");
	}

	void Update()
	{
		TimerMgr.Instance.Schedule();
		if (DateMgr.Game != null)
			DateMgr.Game.Schedule();

		MainLooper.OnFrame();

		if(OnUpdateEvents != null)
			OnUpdateEvents();

		// Until ScriptRoot is non-null, only the native schedulers and events run each frame.
		if (ScriptRoot != null)
			UpdateLogicRoot();
	}

	void LateUpdate()
	{
		if(OnLateUpdateEvents != null)
			OnLateUpdateEvents();
	}

	void OnApplicationQuit()
	{
		if(OnApplicationQuitEvents != null)
			OnApplicationQuitEvents();
	}

	void OnApplicationPause (bool paused)
	{
		if(OnApplicationPauseEvents != null)
			OnApplicationPauseEvents(paused);
	}
	#endregion

	#region Framework Methods.
	protected override void Start()
	{ 
		// The clock truncates to whole milliseconds, e.g. 1.2345 s since startup gives 1234.
		TimerMgr.Instance = new TimerMgr(()=>(long)(Time.realtimeSinceStartup * 1000));

		AssemblyPath = "cfg2/cfg2.bytes";
		AssemblyPdbPath = "cfg2/cfg20.bytes";
		ScriptName = "GameRoot";
		base.Start();
	}

	void UpdateLogicRoot()
	{
		ILRuntime.Runtime.Enviorment.AppDomain appdomain = ScriptRootType.AppDomain;

		// ScriptRoot is pushed as the call's instance argument before Invoke; the using block
		// disposes the context after each call.
		using(ILRuntime.Runtime.Enviorment.InvocationContext ctx = appdomain.BeginInvoke(ScriptRootUpdateMethod))
		{
			ctx.PushObject(ScriptRoot);
			ctx.Invoke();
		}
	}
	#endregion
	#region Public Fields.
	public static GameRootBehaviour I;

	public Camera SceneCamera;
	public Canvas UIButtomCanvas;
	public Canvas UICanvas;
	public Canvas UITopCanvas;
	public Canvas UILowestCanvas;
	public Camera UIButtomCamera
	{
		get
		{
			return UIButtomCanvas.worldCamera;
		}
	}
	public Camera UICamera
	{
		get
		{
			return UICanvas.worldCamera;
		}
	}
	public Camera UITopCamera
	{
		get
		{
			return UITopCanvas.worldCamera;
		}
	}

	[SerializeField]
	public Text ProgText;

	[SerializeField]
	public Transform Loading;

	/// <summary>
	/// True only while the active scene's name is exactly "GameScene".
	/// </summary>
	public bool IsGameRunning { get { return SceneManager.GetActiveScene().name == "GameScene"; }}

	#endregion
}
