// Stand-in for ShareSDK for Unity (cn.sharesdk.unity3d): only the callback delegate and the enums it carries, which the code names as types.
using System.Collections;

namespace cn.sharesdk.unity3d
{
    public enum ResponseState
    {
    }

    public enum PlatformType
    {
    }

    public class ShareSDK
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);
    }
}
