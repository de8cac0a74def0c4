// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: the active social platform and its local user (the engine's own local platform, whose user is never signed in, until another platform activates itself).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();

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

    // The default platform and its user: sign-in fails at once.
    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }

        public bool authenticated { get { return false; } }

        public void Authenticate(Action<bool, string> callback) { callback(false, "No social platform is active"); }
    }
}
