/*
 * Persistent holder of background sprites. The first instance publishes its list in BgList, and
 * getBack returns the sprite named after a TypePiano, or null when none matches.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class imageLibrary : MonoBehaviour {
    public List<Sprite> backGrounds;
    public static List<Sprite> BgList;
    public static imageLibrary inst;
    private void Awake()
    {
        if (inst == null) {
            BgList = backGrounds;
            inst = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public static Sprite getBack(TypePiano type)
    {
        return BgList.FirstOrDefault(img => img.name == type.ToString());
    }

}
