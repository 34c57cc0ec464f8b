using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Advertisements;
/// <summary>
/// Popup that offers a rewarded ad to unlock one toggle.
/// </summary>
public class Unlocker : MonoBehaviour
{
    public Button Do, Back;
    string tempObj;
    public string NameObject;
    // Use this for initialization
    void Start()
    {
       Do.OnClickAsObservable().Subscribe(_do =>
       {
          
          ShowUnityAd.inst.ShowAd(NameObject);
          ShowUnityAd.inst.NameObjectInToogle = tempObj;

           // In the editor the unlock is applied here directly, without waiting for an ad result.
           if (Application.isEditor)
           {
               GameObject temp = GameObject.Find(NameObject);

               if (temp == null)
               {
                   Debug.LogError("Error emptyObject");return;
               }

               if (temp.GetComponent<Selector>())
               {
                   PlayerPrefs.SetInt(NameObject, 1);
                   GameObject.Find(NameObject).GetComponent<Selector>().Unlocker();

               }
               if (temp.GetComponent<tooglePlayMusic>())
               {
                   GameDate.inst.Setunlock(tempObj, 1);

                    temp.GetComponent<tooglePlayMusic>().SetUnlock();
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
    /// obj is the unlock key saved in GameDate. name is the scene object name passed to
    /// GameObject.Find.
    /// </summary>
    public void Init(string obj,string name)
    {
        gameObject.SetActive(true);
        tempObj = obj;
        NameObject = name;

    }
    // Update is called once per frame
    void Update()
    {

    }
}
