/*
 * Drives an unlock dialog that Init opens for one item. The Do button requests an ad through
 * ShowUnityAd and, in the editor only, unlocks the item at once. Both buttons then hide the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Advertisements;
public class Unlocker : MonoBehaviour
{
    public Button Do, Back;
    string unlockKey;
    public string NameObject;
    // Use this for initialization
    void Start()
    {
       Do.OnClickAsObservable().Subscribe(_do =>
       {
          
          ShowUnityAd.inst.ShowAd(NameObject);
          // The key passed on is whatever the last Init set.
          ShowUnityAd.inst.NameObjectInToogle = unlockKey;

           // In the editor, the scene object named NameObject is looked up and unlocked directly.
           if (Application.isEditor)
           {
               GameObject target = GameObject.Find(NameObject);

               if (target == null)
               {
                   // This return skips the SetActive(false) below, so the dialog stays open.
                   Debug.LogError("Error emptyObject");return;
               }

               if (target.GetComponent<Selector>())
               {
                   PlayerPrefs.SetInt(NameObject, 1);
                   GameObject.Find(NameObject).GetComponent<Selector>().Unlocker();

               }
               // An object without tooglePlayMusic logs an error here even when its Selector was
               // unlocked above.
               if (target.GetComponent<tooglePlayMusic>())
               {
                   GameDate.inst.Setunlock(unlockKey, 1);

                    target.GetComponent<tooglePlayMusic>().SetUnlock();
               }
               else
               {
                   Debug.LogError("error");
               }
           }
           gameObject.SetActive(false);
       });
        Back.OnClickAsObservable().Subscribe(b =>
        {
            gameObject.SetActive(false);

        });    
    }
    /// <summary>
    /// obj is the key given to ShowUnityAd and GameDate; name is the scene object to look up.
    /// </summary>
    public void Init(string obj,string name)
    {
        gameObject.SetActive(true);
        unlockKey = obj;
        NameObject = name;

    }
    // Update is called once per frame
    void Update()
    {

    }
}
