/*
 * Wraps Unity's Social API on top of Google Play Games. InitSocialPlatform makes Play Games the
 * active platform. Authenticate initialises on first use, then signs the local user in while
 * allowing only one request to be pending at a time.
 */
using System;

public static class SocialUtility
{

    /// <summary>
    /// True on Android and iOS players, and false in the editor and on every other platform.
    /// </summary>
    public static bool Available
    {
        get
        {
            return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android 
                || UnityEngine.RuntimePlatform.IPhonePlayer == UnityEngine.Application.platform;
        }
    }

    /// <summary>
    /// Set while a sign-in is pending and cleared only when the platform calls back.
    /// </summary>
    static bool mAuthenticating = false; 

    public static void InitSocialPlatform()
    {
        // Uses the default client configuration with debug logging on. Activating it makes Play
        // Games the platform behind Social.Active and Social.localUser.
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config =
            new  GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder ()
                .Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        // Activates the Google Play Games platform
        GooglePlayGames.PlayGamesPlatform.Activate();
        // Enable debug log of Google Play Games
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        Initialized = true;
    }
    public static bool Initialized { get; set; }

    public static UnityEngine.SocialPlatforms.ISocialPlatform SocialPlatform
    {
        get
        {
            return UnityEngine.Social.Active;
        }
    }

    public static UnityEngine.SocialPlatforms.ILocalUser LocalUser
    {
        get
        {
            return UnityEngine.Social.localUser ;
        }
    }

    public static bool Authenticated
    {
        get
        {
            return LocalUser.authenticated;
        }
    }

    public static void Authenticate(Action<bool, string> callback)
    {
        if (!Initialized)
        {
            InitSocialPlatform();
        }
        DoAuthenticate(callback);
    }

    static void DoAuthenticate(Action<bool, string> callback)
    {
        // A call made while another sign-in is pending is dropped with a warning, and its callback
        // is never invoked.
        if (mAuthenticating)
        {
            UnityEngine.Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }
        mAuthenticating = true; 

        LocalUser.Authenticate( (bool succ, string msg) => 
            {
                // Cleared before forwarding, so the callback itself can start a new sign-in.
                mAuthenticating = false;
                callback(succ,msg);
            });
    }


    /// <summary>
    /// Works only while Play Games is the active platform, as set up by InitSocialPlatform.
    /// </summary>
    public static void Logout()
    {
        (SocialPlatform as GooglePlayGames.PlayGamesPlatform).SignOut();
    }
}
