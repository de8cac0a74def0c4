/*
 * Sets up the Kochava tracker from editable static fields instead of values fixed in the plugin.
 * InitWithDefault copies those fields into Tracker.Config and then initializes the tracker. Init
 * only initializes, so any settings must already have been applied through the Config methods,
 * which each forward one value. BuildEvent creates event objects for callers to fill in.
 */
using UnityEngine;
public static class KochavaHelper
{
    /*  This script helps with managing Kochava init
    /   Helps with setting Kochava init without having them hardcoded in the plugin
    */
    #region Attributes

    public static string appGUID_UnityEditor = string.Empty;

    public static string appGUID_iOS = "YOUR_KOCHAVA_APP_GUID";

    public static string appGUID_Android = "YOUR_KOCHAVA_APP_GUID";

    public static string appGUID_WindowsStoreUWP = string.Empty;

    public static string appGUID_WindowsPC = string.Empty;

    public static string appGUID_MacOS = string.Empty;

    public static string appGUID_Linux = string.Empty;

    public static string appGUID_WebGL = string.Empty;

    public static string kochavaPartnerName = string.Empty;

    /// <summary>
    /// These flags, logLevel and kochavaPartnerName are read only inside InitWithDefault, so
    /// changing them after it has run has no effect until it is called again.
    /// </summary>
    public static bool appAdLimitTracking = false;
    public static bool requestAttributionCallback = false;

    public static Kochava.DebugLogLevel logLevel = Kochava.DebugLogLevel.info;

    public static bool intelligentConsentManagement = false;
    #endregion

    #region Public Methods

    public static void InitWithDefault(string guid = null)
    {
        // The GUID is chosen in rising priority: first the editor field, then the Android field if
        // non-empty, then the argument if it is neither null nor empty. For example, guid null
        // with appGUID_Android "abc" uses "abc", while guid "xyz" uses "xyz".
        string guidAppUsed = appGUID_UnityEditor;

        if (appGUID_Android.Length > 0)
        {
            guidAppUsed = appGUID_Android;
        }

        if (!string.IsNullOrEmpty(guid))
        {
            guidAppUsed = guid;
        }
        // All settings are applied before Initialize, so the tracker starts with them.
        Kochava.Tracker.Config.SetLogLevel(logLevel);
        Kochava.Tracker.Config.SetAppGuid(guidAppUsed);
        Kochava.Tracker.Config.SetRetrieveAttribution(requestAttributionCallback); //Get attribution request
        Kochava.Tracker.Config.SetAppLimitAdTracking(appAdLimitTracking); // set limit ad tracking
        Kochava.Tracker.Config.SetIntelligentConsentManagement(intelligentConsentManagement);
        Kochava.Tracker.Config.SetPartnerName(kochavaPartnerName);

        Kochava.Tracker.Initialize();
    }

    /// <summary>
    /// Sets no configuration itself, so call the Config methods first to give the tracker its GUID
    /// and options.
    /// </summary>
    public static void Init()
    {
        Kochava.Tracker.Initialize();
    }

    /// <summary>
    /// Only creates the event, and sending it is left to the caller.
    /// </summary>
    public static Kochava.Event BuildEvent(string eventName)
    {
        Kochava.Event kochavaEvent = new Kochava.Event(eventName);

        return kochavaEvent;
    }

    public static Kochava.Event BuildEvent(Kochava.EventType eventType)
    {
        Kochava.Event kochavaEvent = new Kochava.Event(eventType);

        return kochavaEvent;
    }

    public static void ConfigLogLevel(Kochava.DebugLogLevel level)
    {
        Kochava.Tracker.Config.SetLogLevel(level);
    }

    public static void ConfigAppGuid(string guid)
    {
        Kochava.Tracker.Config.SetAppGuid(guid);
    }

    public static void ConfigPartnerName(string name)
    {
        Kochava.Tracker.Config.SetPartnerName(name);
    }

    public static void ConfigCustomKeyValuePair(string key, object value)
    {
        Kochava.Tracker.Config.SetCustomKeyValuePair(key, value);
    }

    public static void ConfigRetrieveAttribution(bool value)
    {
        Kochava.Tracker.Config.SetRetrieveAttribution(value);
    }

    public static void ConfigAppLimitAdTracking(bool value)
    {
        Kochava.Tracker.Config.SetAppLimitAdTracking(value);
    }

    public static void ConfigIntelligentConsentManagement(bool value)
    {
        Kochava.Tracker.Config.SetIntelligentConsentManagement(value);
    }
}
#endregion
