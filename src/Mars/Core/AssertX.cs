/*
 * Static condition checks, with or without a message; both method bodies are empty.
 */
namespace Mars.Core
{
	public class AssertX
	{
		public AssertX ()
		{
		}
		
		public static void CheckCondition(bool condition){}
		public static void CheckCondition(bool condition, string msg){}
	}
}
