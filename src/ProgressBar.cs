/*
 * Drives a fill Image named Bar and a Text named Text under this object as a countdown over a
 * period that starts at a given time. SetData stores the times and mode, StartWork begins the
 * per-frame updates, and StopWork ends them and by default shows a full bar with "00:00". In
 * repeated mode every period restarts the countdown and fires the callback once at its start.
 * Otherwise the callback fires once when the period ends, and the bar then stops. While it is
 * started, SetProgress is refused with a warning.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Mars.Core;

public class ProgressBar : MonoBehaviour
{

	bool cached;

	Image Bar;
	Text ShowText;

	long StartTime;
	long Duration;

	bool Repeated;
	bool IsReverse;

	bool IsStarted;

	int LastStarting;

	Action Callback;

	void Awake(){
		InitThis ();
	}

	void InitThis(){
		if (cached) {
			return;
		}

		cached = true;

		// Both children must exist, or Find returns null and this line throws.
		Bar = transform.Find ("Bar").GetComponent<Image>();
		ShowText = transform.Find ("Text").GetComponent<Text>();
	}

	/// <summary>
	/// 时间单位：秒
	/// </summary>
	public void SetData(long startTime, int duration, bool repeated = true, bool isReverse = false){
		InitThis ();

		// 转成微秒
		StartTime = startTime * 1000;
		// Both values are scaled by 1000 because they are compared with
		// DateMgr.Game.GetMicroSecond in Update and CheckStop.
		Duration = duration * 1000L;
		Repeated = repeated;
		IsReverse = isReverse;
	}

	public void StartWork(Action callback){
		if (IsStarted) {
			return;
		}

		LastStarting = 0;

		Callback = callback;
		IsStarted = true;

		// A one-shot period that has already ended fires the callback and stops at once.
		if(!Repeated) CheckStop();
	}

	public void StopWork(bool dontReset = false){
		if (!IsStarted) {
			return;
		}

		IsStarted = false;
		if (!dontReset) {
			_SetProgress (1f, "00:00");
		}

		Callback = null;
	}

	public void SetProgress(float percent, string showText = ""){

		if(IsStarted){
			LogMgr.Instance.Warning("Start之后无法调整进度，由该模块自动控制显示");
			return;
		}

		_SetProgress (percent, showText);
	}

	void _SetProgress(float percent, string showText = ""){

		if (Bar == null || ShowText == null) {
			InitThis ();
		}

		percent = Mathf.Max (0f, percent);
		percent = Mathf.Min (1f, percent);

		// Percent is the time remaining, so reverse mode fills the bar up as time runs out instead
		// of draining it.
		Bar.fillAmount = IsReverse ? 1 - percent : percent;
		ShowText.text = showText;
	}


	int GetSecond(long x){
		// 毫秒转秒
		return (int)(x / 1000);
	}

	void CheckStop(){
		if (Repeated) return;

		// 微妙
		var now = DateMgr.Game.GetMicroSecond ();

		if (StartTime + Duration <= now) {
			if (Callback != null) Callback ();
			StopWork ();
		}
	}

	void Update(){
		if (!IsStarted) {
			return;
		}


		// 微妙
		var now = DateMgr.Game.GetMicroSecond ();

		// 计算当前周期，周期效率是最高的。如果不重复触发显示图片则会逻辑复杂。
		long curStart;
		if (now >= StartTime) {
			// This is the start of the current period. For example, StartTime 10000, Duration 3000
			// and now 17500 give 16000. Division truncates toward zero, so before StartTime one
			// extra Duration is subtracted: now 8500 gives 7000, and so does now 7000.
			curStart = StartTime + ((now - StartTime) / Duration) * Duration;
		} else {
			curStart = StartTime + ((now - StartTime + 1) / Duration) * Duration - Duration;
		}

		long passed = now - curStart;

		// 查询剩余时间
		var remaining = Duration - passed;
		// Example: Duration 3000 and passed 1000 give remaining 2000 and a percent of about 0.67;
		// the text gets 2000/1000 + 1 = 3.
		var percent = 1f * remaining / Duration;
		_SetProgress (percent, UCSUtil.GetFormatTime ((int)(remaining/1000) + 1));

		int secNow = GetSecond (now);
		int secStart = GetSecond (curStart);

		// 秒判断是否到了i执行点
		if (Repeated) {
			// The callback fires within the first whole second of each period, and LastStarting
			// keeps it from firing again on every frame of that second.
			if (secStart == secNow) {
				if(LastStarting == secStart) return;

				LastStarting = secStart;
				if (Callback != null) Callback ();
			}
		} else {
			CheckStop ();
		}


	}


}
