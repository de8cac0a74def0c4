// Stand-in for UnityEngine.Application and the AndroidJava bridge, as Platform uses them; no Android here.
namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor;

        public static void Quit()
        {
        }
    }

    public class AndroidJavaObject
    {
        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
