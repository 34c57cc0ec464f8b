/*
 * On Awake, becomes the shared instance, which AudioPlay reads for its fade speed TimeDebuf, and
 * notifies the ad controller if present. Then it gives each non-null button the soundLibrary clip
 * for the current piano type and that button's name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ButtonObservHandler : MonoBehaviour
{
    public static ButtonObservHandler inst;
    public List<GameObject> PianoButtonsList;
    public float TimeDebuf=10;

    void Awake()
    {
        inst = this;
        if (AdMobController.Instance)
        {
            AdMobController.Instance.SceneLoading();
        }

        Init();
    }

	public void Init()
	{

        foreach (var pianoButton in
            PianoButtonsList.Where(p => p != null))
        {
            
			pianoButton.GetComponent<AudioSource>().clip = soundLibrary.inst.GetAudio(GlobalObserver.inst.pType,
    			pianoButton.name);
		}
	}

}
