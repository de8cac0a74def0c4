// Stand-in for the Kochava Unity SDK (Tracker, Tracker.Config, Event): no attribution service here, so the tracker only keeps the settings it is handed.
using System.Collections.Generic;

namespace Kochava
{
    public enum DebugLogLevel
    {
        info,
    }

    public enum EventType
    {
    }

    public class Event
    {
        public Event(string eventName) { }

        public Event(EventType eventType) { }
    }

    public static class Tracker
    {
        // Stand-in only, for the tests: the settings by name (custom pairs under their key) and
        // whether Initialize was called.
        internal static readonly Dictionary<string, object> settings = new Dictionary<string, object>();
        internal static bool initialized;

        public static void Initialize() { initialized = true; }

        public static class Config
        {
            public static void SetLogLevel(DebugLogLevel level) { settings["LogLevel"] = level; }

            public static void SetAppGuid(string guid) { settings["AppGuid"] = guid; }

            public static void SetRetrieveAttribution(bool value) { settings["RetrieveAttribution"] = value; }

            public static void SetAppLimitAdTracking(bool value) { settings["AppLimitAdTracking"] = value; }

            public static void SetIntelligentConsentManagement(bool value) { settings["IntelligentConsentManagement"] = value; }

            public static void SetPartnerName(string name) { settings["PartnerName"] = name; }

            public static void SetCustomKeyValuePair(string key, object value) { settings[key] = value; }
        }
    }
}
