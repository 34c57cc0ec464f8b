/*
 * Holds a fixed table of UI strings, each with an English and a Russian body, and returns one by
 * key. GetString looks the key up, then asks GetLanguage which body to use, so the choice follows
 * the device language on every call and is never cached. The static constructor fills the table
 * once, before first use.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Localization {
    public static Dictionary<string, StrFormat> LocalizationDict;

    /// <summary>
    /// Russian and Ukrainian system languages map to Russian; every other value, including an
    /// unknown language, maps to English. The language is logged on each call.
    /// </summary>
    public static stringFormatLang GetLanguage()
    {
        var Lang = Application.systemLanguage;
        Debug.Log(Lang);
        if (Lang == SystemLanguage.Russian || Lang == SystemLanguage.Ukrainian) {
            return stringFormatLang.Russian;
        }
        else {
            return stringFormatLang.English;
        }
    }


    /// <summary>
    /// A key that is not in the table returns the literal "parse error", e.g. GetString("exit")
    /// with the nine keys registered below.
    /// </summary>
    public static string GetString(string key)
    {
        var val = "parse error";
        if (LocalizationDict.ContainsKey(key))
        {
            if (GetLanguage() == stringFormatLang.English)
            {
                val = LocalizationDict[key].EngBody;
            }
            else
            {
                val = LocalizationDict[key].RuBody;
            }
        }

        return val;
    }


    public class StrFormat
    {
        public string EngBody;
        public string RuBody;
    }

    /// <summary>
    /// Registers nine keys. Dictionary.Add throws on a repeated key, so a duplicate entry here
    /// would make the static constructor fail and with it every later use of Localization.
    /// </summary>
    static Localization()
    {
        LocalizationDict = new Dictionary<string, StrFormat>();
        LocalizationDict.Add("ShowAdDesc", new StrFormat
        {
            EngBody = "Open new element for viewing ads?",
            RuBody = "Открыть новый элемент за просмотр рекламы?"
        });

        LocalizationDict.Add("do", new StrFormat
        {
            EngBody = "YES",
            RuBody = "ДА"
        });


        LocalizationDict.Add("ErrAds", new StrFormat
        {
            EngBody = "Failed to load the video. Check internet connection",
            RuBody = "Ошибка при загрузке видео. Проверьте интернет соединение"
        });


        LocalizationDict.Add("play", new StrFormat
        {
            EngBody = "PLAY",
            RuBody = "ИГРАТЬ"
        });


        LocalizationDict.Add("moregames", new StrFormat
        {
            EngBody = "MORE GAMES",
            RuBody = "ДРУГИЕ ИГРЫ"
        });


        LocalizationDict.Add("no", new StrFormat
        {
            EngBody = "NO",
            RuBody = "НЕТ"
        });


        LocalizationDict.Add("freemode", new StrFormat
        {
            EngBody = "FREE MODE",
            RuBody = "ИМПРОВИЗАЦИЯ"
        });
        LocalizationDict.Add("musicmode", new StrFormat
        {
            EngBody = "MUSIC MODE",
            RuBody = "МЕЛОДИИ"
        });


        LocalizationDict.Add("loading", new StrFormat
        {
            EngBody = "Loading...",
            RuBody = "Загрузка..."
        });

    }
}
