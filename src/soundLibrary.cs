/*
 * Persistent sound holder: plays the click sound, fades out the intro once scene index 1 loads,
 * and finds piano note clips. Only the first instance survives; later instances destroy their
 * GameObjects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class soundLibrary : MonoBehaviour
{
    public List<AudioClip> p1;
    public List<AudioClip> p2;
    public List<AudioClip> p3;
    public List<AudioClip> p4;

    public static soundLibrary inst;

    public AudioSource click;
    public AudioSource intro;
    
    private bool fade;

    void Awake()
    {
        if (inst == null)
        {
            inst = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        // The |= keeps fade true once it is set, so loading other scenes afterwards never restarts
        // the wait.
        fade |= level == 1;
    }

	IEnumerator Start ()
    {
        if (intro) {

            intro.Play();
            while (!fade)
            {
                yield return new WaitForEndOfFrame();
            }
            // Each frame the volume keeps 1 - deltaTime*5 of itself, about 92% at 60 fps. Starting
            // from 1.0, it drops below 0.01 after about 53 frames, near 0.9 seconds.
            while (intro.volume > 0.01)
            {
                intro.volume = Mathf.Lerp(intro.volume, 0, Time.deltaTime * 5);
                yield return new WaitForEndOfFrame();
            }
            intro.Stop();
        } else {
            yield return null;
        }
    }

    public static void Click()
    {
        if (inst)
        {
            inst.PlayClick();
        }
    }

    public void PlayClick()
    {
        if (click)
        {
            click.Play();
        }
    }

    /// <summary>
    /// A clip matches when the digits in its name equal number, e.g. a clip "key12" matches "12".
    /// The default branch compares whole names instead.
    /// </summary>
    public AudioClip GetAudio(TypePiano type, string number)
    {
        switch (type)
        {
            case TypePiano.p1:
                return p1.FirstOrDefault(c => ConvertName(c.name) == number);
            case TypePiano.p2:
                return p2.FirstOrDefault(c => ConvertName(c.name) == number);
            case TypePiano.p3:
                return p3.FirstOrDefault(c => ConvertName(c.name) == number);
            case TypePiano.p4:
                return p4.FirstOrDefault(c => ConvertName(c.name) == number);
            default:
                Debug.LogError("Type parse error in soundLibrary. Return defoult type. Type " + type.ToString());
                return p1.FirstOrDefault(c => c.name == number);
        }
    }

    string ConvertName(string name)
    {
        string result = string.Empty;
        foreach (var item in name)
        {
            if (char.IsDigit(item))
            {
                result += item;
            }
        }
        return result;
    }
}
