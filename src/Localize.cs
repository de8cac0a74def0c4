/*
 * Resolves the player's language, translates '$'-prefixed text keys and picks a font for the
 * language. The language code comes from a saved PlayerPrefs value, or otherwise from the system
 * language, and is then cached. GetString loads the localize and font-selection tables on first
 * use and looks the cached code up in them. GetLanguageFont can only return a language font after
 * LoadAllFont has been given the font assets. Translate applies GetString across Dbase values,
 * dictionary keys and arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Mars.Core;

public class Localize
{
    /// <summary>
    /// Fonts keyed by the lower-cased suffix of their asset name; only LoadAllFont fills this.
    /// </summary>
    static Dictionary<string, Font> lanuageFonts = new Dictionary<string, Font>();
    /// <summary>
    /// Cached language code; while it is null, the next read of Language resolves it again.
    /// </summary>
    static string _language;

    /// <summary>
    /// Table mapping a language code to a font key; it is empty until LoadLocalizeCfgs replaces it
    /// with the font-selection data.
    /// </summary>
    static Dbase fontMap = new Dbase();

    /// <summary>
    /// 本地化对象的数据库，index为缩写
    /// </summary>
    public static Dbase localizeInfo;

    /// <summary>
    /// Fallback font returned by GetLanguageFont; it stays null until LoadAllFont runs.
    /// </summary>
    static Font SystemDefaultFont;

    public static bool IsLoadResource = false;

    /// <summary>
    /// Reading resolves the code lazily. Setting writes the cache directly, and setting null makes
    /// the next read resolve again from PlayerPrefs and the system language.
    /// </summary>
    public static string Language
    {
        get
        {
            LoadLanguageSetting();
            return _language;
        }

        set { _language = value; }
    }

    /// <summary>
    /// Saves only to PlayerPrefs under curr_lang and leaves _language untouched. Language therefore
    /// keeps its old value until the cache is cleared through the setter or the app restarts.
    /// </summary>
    public static bool SetLanguageSetting(string lang)
    {
        PlayerPrefs.SetString("curr_lang", lang);
        PlayerPrefs.Save();
        return true;
    }

    /// <summary>
    /// 加载当前语言设置
    /// </summary>
    /// <returns></returns>
    static void LoadLanguageSetting()
    {
        // Once resolved, the code is not read from PlayerPrefs again, so later changes to the
        // saved value do not apply here.
        if (_language != null) return;

        _language = PlayerPrefs.GetString("curr_lang");
        if (_language != null)
        {
            _language =_language.Trim();
        }
        // A saved value that is blank after trimming falls through to the system language.
        if (!string.IsNullOrEmpty(_language))
            return;

        //获取系统语言设置
        switch (Application.systemLanguage)
        {
            // The codes set below are the keys looked up in each localize entry and in the
            // font-selection table, so they must match those data files. Any system language not
            // listed resolves to en.
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                _language = "cn";
                break;
            case SystemLanguage.ChineseTraditional:
                _language = "tw";
                break;
            case SystemLanguage.Afrikaans:
                _language = "af";
                break;
            case SystemLanguage.Arabic:
                _language = "ar";
                break;
            case SystemLanguage.Basque:
                _language = "ba";
                break;
            case SystemLanguage.Belarusian:
                _language = "be";
                break;
            case SystemLanguage.Bulgarian:
                _language = "bu";
                break;
            case SystemLanguage.Catalan:
                _language = "ca";
                break;
            case SystemLanguage.Czech:
                _language = "cz";
                break;
            case SystemLanguage.Danish:
                _language = "da";
                break;
            case SystemLanguage.Dutch:
                _language = "du";
                break;
            case SystemLanguage.Estonian:
                _language = "es";
                break;
            case SystemLanguage.Faroese:
                _language = "fa";
                break;
            case SystemLanguage.Finnish:
                _language = "fi";
                break;
            case SystemLanguage.French:
                _language = "fr";
                break;
            case SystemLanguage.German:
                _language = "ge";
                break;
            case SystemLanguage.Greek:
                _language = "gr";
                break;
            case SystemLanguage.Hebrew:
                _language = "he";
                break;
            case SystemLanguage.Hungarian:
                _language = "hu";
                break;
            case SystemLanguage.Icelandic:
                _language = "ic";
                break;
            case SystemLanguage.Indonesian:
                _language = "in";
                break;
            case SystemLanguage.Italian:
                _language = "it";
                break;
            case SystemLanguage.Japanese:
                _language = "ja";
                break;
            case SystemLanguage.Korean:
                _language = "ko";
                break;
            case SystemLanguage.Latvian:
                _language = "la";
                break;
            case SystemLanguage.Lithuanian:
                _language = "li";
                break;
            case SystemLanguage.Norwegian:
                _language = "no";
                break;
            case SystemLanguage.Polish:
                _language = "poh";
                break;
            case SystemLanguage.Portuguese:
                _language = "poe";
                break;
            case SystemLanguage.Romanian:
                _language = "ro";
                break;
            case SystemLanguage.Russian:
                _language = "ru";
                break;
            case SystemLanguage.SerboCroatian:
                _language = "se";
                break;
            case SystemLanguage.Slovak:
                _language = "slk";
                break;
            case SystemLanguage.Slovenian:
                _language = "sln";
                break;
            case SystemLanguage.Spanish:
                _language = "sp";
                break;
            case SystemLanguage.Swedish:
                _language = "sw";
                break;
            case SystemLanguage.Thai:
                _language = "th";
                break;
            case SystemLanguage.Turkish:
                _language = "tu";
                break;
            case SystemLanguage.Ukrainian:
                _language = "uk";
                break;
            case SystemLanguage.Vietnamese:
                _language = "vi";
                break;
            default:
                _language = "en";
                break;
        }
    }

    /// <summary>
    /// Keeps only Font objects whose names start with MY. A name of exactly MY is stored as cn; any
    /// other name drops its first three characters and is lower-cased, so MY_JA would become ja.
    /// Dictionary.Add throws when two fonts produce the same key.
    /// </summary>
    public static void LoadAllFont(UnityEngine.Object[] fonts)
    {
        foreach (var o in fonts)
        {
            var font = o as Font;
            if (font == null) continue;
            var name = font.name;
            if(!name.StartsWith("MY"))
                continue;
            if (name == "MY")
            {
                lanuageFonts.Add("cn", font);
            }
            else
            {
                var key = name.Substring(3).ToLower();
                lanuageFonts.Add(key,font);
            }
            
        }
        // Unity's built-in Arial is the default. Only if it is not found is the cn font used, and
        // that font must then have been supplied.
        SystemDefaultFont = Resources.GetBuiltinResource<Font>("Arial.ttf");
        if (SystemDefaultFont == null)
        {
            SystemDefaultFont = lanuageFonts["cn"];
        }
    }

    /// <summary>
    /// With no argument the current Language is used. The code is mapped through fontMap to a font
    /// key, and a missing mapping or a missing font both give SystemDefaultFont.
    /// </summary>
    public static Font GetLanguageFont(string lang = null)
    {
        if (lang == null)
        {
            lang = Language;
        }
        var key = fontMap.Query(lang) as string;
        if (key == null) return SystemDefaultFont;
        Font font;
        if (lanuageFonts.TryGetValue(key,out font))
        {
            return font;
        }
        return SystemDefaultFont;
    }
    

    /// <summary>
    /// 加载本地化配置数据
    /// </summary>
    public static void LoadLocalizeCfgs()
    {
        // The flag is set before reading, so the tables are read at most once unless
        // IsLoadResource is cleared, even if a read throws.
        if (IsLoadResource) return;
        IsLoadResource = true;
        localizeInfo = GConfig.I.ReadDbase("localize/localize.json");
        // fontMap is replaced here, so GetLanguageFont uses different data after this call.
        fontMap = GConfig.I.ReadDbase("fontselections/fontselections.json");
    }
    /// <summary>
    /// 根据text缩写在本地化配置对象中查找对应语言的字符，ex: $gn= 国家
    /// 若是空字符串或不以$符号开头，则直接返回源字符串
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static string GetString(string text)
    {
        LoadLocalizeCfgs();

        if (String.IsNullOrEmpty(text))
            return text;
        //不以$开头的字符串不做本地化
        if (text[0] != '$')
            return text;

        // The key is everything after the '$', and this bare key is what gets returned when no
        // translation exists.
        var index = text.Substring(1);

        var db = localizeInfo.Query(index) as Dbase;
        // An unknown key returns the bare key, not the original $-text.
        if (db == null)
            return index;

        var trans = db.Query(Language) as string;
        if (trans != null)
            return trans;

        // Skips querying en a second time when en is already the current language.
        if (Language == "en")
            return index;

        // Falls back to the English text, then to the bare key. Example: $gn with language ja and
        // only an en entry returns the en text, and with neither entry it returns gn.
        trans = db.Query("en") as string;

        return trans != null ? trans : index;
    }
    
    /// <summary>
    /// Builds a new Dbase and leaves the input unchanged. String values go through GetString, and
    /// all other values are copied as they are.
    /// </summary>
    public static Dbase Translate(Dbase db)
    {
        Dbase result = new Dbase();
        foreach (var o in db)
        {
            var s = o.Value as string;
            if (null != s)
            {
                result.Add(o.Key,GetString(s));
            }
            else
            {
                result.Add(o.Key, o.Value);
            }
        }
        return result;
    }

    /// <summary>
    /// Keys are translated as well as values, so two keys that translate to the same text make Add
    /// throw.
    /// </summary>
    public static Dictionary<string, Dbase> Translate(Dictionary<string, Dbase> dict)
    {
        Dictionary<string, Dbase> result = new Dictionary<string, Dbase>(dict.Count);

        foreach (var o in dict)
        {
            var key = GetString(o.Key);
            result.Add(key,Translate(o.Value));
        }

        return result;
    }

    /// <summary>
    /// Returns a new array of the same length, with each element translated by the Dbase overload.
    /// </summary>
    public static Dbase[] Translate(Dbase[] dbases)
    {
        var result = new Dbase[dbases.Length];
        for (int i = 0; i < result.Length;i++ )
        {
            result[i] = Translate(dbases[i]);
        }
        return result;
    }
}
