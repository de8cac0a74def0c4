// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: the active social platform and its local user (none is active until a platform activates itself).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool, string> callback);
    }
}
