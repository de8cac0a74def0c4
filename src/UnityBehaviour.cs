/*
 * Lets delegates be scheduled through Unity's name-based Invoke and InvokeRepeating. The private
 * methods Invoke0 to Invoke49 are fixed name targets. Slot i of mixedInvoker holds the delegate,
 * its state argument, a repeat flag and its own index, so the name "Invoke"+i leads Unity's
 * callback back to that slot. Scheduling takes the first free slot, and cancelling stops the named
 * Unity invoke and frees the slot. Init stores an object that is exposed through Instance.
 */
using System;
using UnityEngine;
using Mars.Core;

public class UnityBehaviour : MonoBehaviour 
{
	#region Public Methods.
	/// <summary>
	/// Stores the object exposed by Instance; Cleanup is an empty hook for subclasses.
	/// </summary>
	public virtual void Init(System.Object instance)
	{
		this.instance = instance;
	}

	public virtual void Cleanup()
	{}
	#endregion
	#region Protected / Private Methods.
	/// <summary>
	/// Unity's Invoke needs the name of a method on this component, hence one method per slot.
	/// Adding slots needs both a new InvokeN method and a larger MAX_INVOKER.
	/// </summary>
	private void Invoke0()
	{
		ExecuteInvoke(0);
	}

	private void Invoke1()
	{
		ExecuteInvoke(1);
	}

	private void Invoke2()
	{
		ExecuteInvoke(2);
	}

	private void Invoke3()
	{
		ExecuteInvoke(3);
	}

	private void Invoke4()
	{
		ExecuteInvoke(4);
	}

	private void Invoke5()
	{
		ExecuteInvoke(5);
	}

	private void Invoke6()
	{
		ExecuteInvoke(6);
	}

	private void Invoke7()
	{
		ExecuteInvoke(7);
	}

	private void Invoke8()
	{
		ExecuteInvoke(8);
	}

	private void Invoke9()
	{
		ExecuteInvoke(9);
	}

	private void Invoke10()
	{
		ExecuteInvoke(10);
	}

	private void Invoke11()
	{
		ExecuteInvoke(11);
	}

	private void Invoke12()
	{
		ExecuteInvoke(12);
	}

	private void Invoke13()
	{
		ExecuteInvoke(13);
	}

	private void Invoke14()
	{
		ExecuteInvoke(14);
	}

	private void Invoke15()
	{
		ExecuteInvoke(15);
	}

	private void Invoke16()
	{
		ExecuteInvoke(16);
	}

	private void Invoke17()
	{
		ExecuteInvoke(17);
	}

	private void Invoke18()
	{
		ExecuteInvoke(18);
	}

	private void Invoke19()
	{
		ExecuteInvoke(19);
	}

	private void Invoke20()
	{
		ExecuteInvoke(20);
	}

	private void Invoke21()
	{
		ExecuteInvoke(21);
	}

	private void Invoke22()
	{
		ExecuteInvoke(22);
	}

	private void Invoke23()
	{
		ExecuteInvoke(23);
	}

	private void Invoke24()
	{
		ExecuteInvoke(24);
	}

	private void Invoke25()
	{
		ExecuteInvoke(25);
	}

	private void Invoke26()
	{
		ExecuteInvoke(26);
	}

	private void Invoke27()
	{
		ExecuteInvoke(27);
	}

	private void Invoke28()
	{
		ExecuteInvoke(28);
	}

	private void Invoke29()
	{
		ExecuteInvoke(29);
	}

	private void Invoke30()
	{
		ExecuteInvoke(30);
	}

	private void Invoke31()
	{
		ExecuteInvoke(31);
	}

	private void Invoke32()
	{
		ExecuteInvoke(32);
	}

	private void Invoke33()
	{
		ExecuteInvoke(33);
	}

	private void Invoke34()
	{
		ExecuteInvoke(34);
	}

	private void Invoke35()
	{
		ExecuteInvoke(35);
	}

	private void Invoke36()
	{
		ExecuteInvoke(36);
	}

	private void Invoke37()
	{
		ExecuteInvoke(37);
	}

	private void Invoke38()
	{
		ExecuteInvoke(38);
	}

	private void Invoke39()
	{
		ExecuteInvoke(39);
	}

	private void Invoke40()
	{
		ExecuteInvoke(40);
	}

	private void Invoke41()
	{
		ExecuteInvoke(41);
	}

	private void Invoke42()
	{
		ExecuteInvoke(42);
	}

	private void Invoke43()
	{
		ExecuteInvoke(43);
	}

	private void Invoke44()
	{
		ExecuteInvoke(44);
	}

	private void Invoke45()
	{
		ExecuteInvoke(45);
	}

	private void Invoke46()
	{
		ExecuteInvoke(46);
	}

	private void Invoke47()
	{
		ExecuteInvoke(47);
	}

	private void Invoke48()
	{
		ExecuteInvoke(48);
	}

	private void Invoke49()
	{
		ExecuteInvoke(49);
	}

	/// <summary>
	/// A one-shot slot is freed before its action runs, so the action can reschedule itself,
	/// possibly into the same slot. A repeating slot stays taken until it is cancelled.
	/// </summary>
	private void ExecuteInvoke(int index)
	{
		if(index < 0 || index >= MAX_INVOKER)
			return;

		var info = mixedInvoker[index];
		if(info == null)
			return;

		if(!info.IsRepeated)
			mixedInvoker[index] = null;
		
		// A null action still takes a slot and is simply skipped when it fires.
		if(info.Action != null)
			info.Action(info.State);
	}

	/// <summary>
	/// Returns the lowest free index, or -1 when all 50 slots are taken.
	/// </summary>
	private int FindIdleInvokeIndex()
	{
		int idleIndex = -1;
		for(int i = 0;i < mixedInvoker.Length;i++)
		{
			if(mixedInvoker[i] == null)
			{
				idleIndex = i;
				break;
			}
		}

		return idleIndex;
	}

	/// <summary>
	/// Delegates are matched with ==, comparing target and method. If the same delegate is
	/// scheduled twice, only the lowest slot is found.
	/// </summary>
	private InvokeInfo FindInvokeInfo(Action<System.Object> action)
	{
		for(int i = 0;i < mixedInvoker.Length;i++)
		{
			if(mixedInvoker[i] != null && mixedInvoker[i].Action == action)
			{
				return mixedInvoker[i];
			}
		}

		return null;
	}

	//使用通用方式来实现的Invoke系列调用.
	#region Invoke.
	public void CancelInvokeScript()
	{
		// Each slot is cancelled by its own name, so Unity invokes on other method names of this
		// component keep running.
		for(int i = 0;i < mixedInvoker.Length;i++)
		{
			var info = mixedInvoker[i];
			if(info != null)
			{
				CancelInvoke(info.CsharpName);
				mixedInvoker[i] = null;
			}
		}
	}

	public void CancelInvokeScript(Action<System.Object> action)
	{
		var info = FindInvokeInfo(action);
		if(info == null)
			return;

		CancelInvoke(info.CsharpName);
		// No is the slot index, so the slot is freed without a second search.
		mixedInvoker[info.No] = null;
	}

	public void InvokeScript(Action<System.Object> action, float delay, System.Object state = null)
	{
		// When full, an error with the capacity is logged and the action is never scheduled.
		int idleIndex = FindIdleInvokeIndex();
		if(idleIndex < 0)
		{
			LogMgr.Instance.Error("Invoker has overrun.(max:{0})", mixedInvoker.Length);
			return;
		}

		mixedInvoker[idleIndex] = new InvokeInfo();
		mixedInvoker[idleIndex].Action = action;
		mixedInvoker[idleIndex].IsRepeated = false;
		mixedInvoker[idleIndex].No = idleIndex;
		mixedInvoker[idleIndex].State = state;
		// delay is in seconds, as for Unity's Invoke.
		Invoke(mixedInvoker[idleIndex].CsharpName, delay);
	}

	public void InvokeScriptRepeating(Action<System.Object> action, float delay, float repeatRate, System.Object state = null)
	{
		int idleIndex = FindIdleInvokeIndex();
		if(idleIndex < 0)
		{
			LogMgr.Instance.Error("Invoker has overrun.(max:{0})", mixedInvoker.Length);
			return;
		}

		mixedInvoker[idleIndex] = new InvokeInfo();
		mixedInvoker[idleIndex].Action = action;
		mixedInvoker[idleIndex].IsRepeated = true;
		mixedInvoker[idleIndex].No = idleIndex;
		mixedInvoker[idleIndex].State = state;
		// repeatRate is the interval in seconds between calls after the first.
		InvokeRepeating(mixedInvoker[idleIndex].CsharpName, delay, repeatRate);
	}

	/// <summary>
	/// Check the specified action is invoking.
	/// </summary>
	/// <returns>The invoking.</returns>
	/// <param name="action">Action.</param>
	public bool IsScriptInvoking(Action<System.Object> action)
	{
		return FindInvokeInfo(action) != null;
	}

	/// <summary>
	/// Check whether has any invoking in this instance.
	/// </summary>
	public bool IsScriptInvoking()
	{
		// True while any one-shot call is still pending or any repeating call has not been
		// cancelled.
		for(int i = 0;i < mixedInvoker.Length;i++)
		{
			var info = mixedInvoker[i];
			if(info != null)
				return true;
		}

		return false;
	}
	#endregion
	#endregion

	#region Private Fields.
	private const int MAX_INVOKER = 50;
	private System.Object instance;

	/// <summary>
	/// Example: No = 7 gives CsharpName "Invoke7", which Unity calls back as Invoke7 and then
	/// ExecuteInvoke(7).
	/// </summary>
	class InvokeInfo
	{
		public string CsharpName
		{
			get
			{
				return "Invoke" + No;
			}
		}

		public Action<System.Object> Action;
		public bool IsRepeated;
		public int No;
		public System.Object State;
	}
	/// <summary>
	/// Fixed at 50 slots; a null entry marks a free slot.
	/// </summary>
	InvokeInfo[] mixedInvoker = new InvokeInfo[MAX_INVOKER];

	#endregion

	#region Public Properties.
	public System.Object Instance
	{
		get
		{
			return instance;
		}
		// Init writes the backing field directly, so this setter is not used in the code shown.
		private set
		{
			instance = value;
		}
	}
	#endregion
}
