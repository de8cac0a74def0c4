/*
 * Sends actions through an optional global Scheduler; when none is installed, DoAction runs the
 * action inline on the caller.
 */
namespace Mars.Core.Network
{

/// <summary>
/// 派发器
/// </summary>
public class Scheduler
{
	public static Scheduler I = null;
	/// <summary>
	/// 派发一个函数
	/// </summary>
	public virtual void Do(System.Action a){
	    a();
	}
	public static void DoAction(System.Action a){
	    if(I == null){
	        a();
	        return;
	    }
	    I.Do(a);
	}
}

}
