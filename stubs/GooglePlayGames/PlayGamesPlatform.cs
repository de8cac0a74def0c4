// Stand-in for the Google Play Games plugin (PlayGamesPlatform, PlayGamesClientConfiguration): no Play Games service here, so sign-in always fails.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        // Makes the platform Social.Active.
        public static PlayGamesPlatform Activate()
        {
            if (instance == null)
                instance = new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void SignOut()
        {
            user.authenticated = false;
        }
    }

    class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }

        // Calls back at once with false: nobody can sign in.
        public void Authenticate(Action<bool, string> callback)
        {
            callback(false, "Google Play Games is not available");
        }
    }
}
