/*
 * Extension helpers for picking from collections, tinting UI Images and storing booleans in
 * PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public static class MyUtils {

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so a collection of 4 yields an
    /// index from 0 to 3. An empty collection returns default(T).
    /// </summary>
    public static T RandomElement<T>(this ICollection<T> list)
    {
        if (list.Count < 1) {
            return default(T);
        }
        return list.ElementAt(UnityEngine.Random.Range(0, list.Count));
    }

    public static AudioSource GetElementAtName(this ICollection<AudioSource> list, string name)
    {
        if (list.Count < 1)
        {
            return null;
        }
        return list.FirstOrDefault(s => s.clip.name == name);
    }

    public static AudioSource GetEmptySrc(this ICollection<AudioSource> list)
    {
        if (list.Count < 1)
        {
            return null;
        }
        return list.FirstOrDefault(s => s.clip == null);
    }

    public static AudioSource GetNotPlaying(this ICollection<AudioSource> list)
    {
        if (list.Count < 1)
        {
            return null;
        }
        return list.FirstOrDefault(s => s.isPlaying == false);
    }

    /// <summary>
    /// Color.Lerp(gray, current, time) treats time as the share of the current color kept: time
    /// 0.25 gives a color 75% gray, and repeated calls move toward gray step by step. ToWhite and
    /// ToColor work the same way.
    /// </summary>
    public static void ToGray(this Image img, float time)
    {
        var lastColor = img.color;
        img.color = Color.Lerp(Color.gray, lastColor, time);
    }
    public static void ToWhite(this Image img, float time)
    {
        var lastColor = img.color;
        img.color = Color.Lerp(Color.white, lastColor, time);
    }

    public static void ToColor(this Image img, Color color, float time)
    {
        var lastColor = img.color;
        img.color = Color.Lerp(color, lastColor, time);
    }

    public static void SaveBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    /// <summary>
    /// A missing key is first written as false, and then false is returned. Any stored value other
    /// than 1 reads as false.
    /// </summary>
    public static bool LoadBool(string name)
    {
        if (!PlayerPrefs.HasKey(name))
        {
            SaveBool(name, false);
            return false;
        }
        return PlayerPrefs.GetInt(name) == 1;
    }
}
