/*
 * Holds process-wide settings in one static Dbase. RestoreFromProperty loads JSON from the local
 * override file when it exists and from the default file otherwise, and Query prefers an entry
 * suffixed "_android" over the plain key.
 */
using UnityEngine;
using Mars.Core;
using JsonFx.Json;

public class GlobalData {

    static private Dbase Data = new Dbase();

    public GlobalData() { }

    
    static public void RestoreFromProperty() {
        string file = null;
        if (GFile.Exist("properties_local.json.so")) {
            file = GFile.ReadString("properties_local.json.so");
        } else{
            file = GFile.ReadString("properties.json");
        }


        if (null == file) {
            return;
        }
        Dbase jdb = JsonReader.Deserialize<Dbase>(file);
        Data.CopyDbase(jdb);
    }

    /// <summary>
    /// For key "speed", the value of "speed_android" is returned when that key exists, otherwise
    /// the value of "speed".
    /// </summary>
    static public object Query(string key) {
        string platformKey = string.Empty;

        platformKey = key + "_android";

        if (!string.IsNullOrEmpty(platformKey) && Data.ContainsKey(platformKey)) {
            return Data.Query(platformKey);
        }

        return Data.Query(key);
    }

    static public void Set(string key, object value) {
        Data.Set(key, value);
    }
}
