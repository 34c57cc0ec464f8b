/*
 * Confirmation panel for unlocking an item by watching an ad. Init stores the target name and
 * shows StatObj. The confirm button starts the ad for that name and hides the panel; the close
 * button only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class popup : MonoBehaviour {
    public Button do_;
    public Button close_;

    public static popup inst;

    public string tempName;

    public GameObject StatObj;
	void Awake () {
        inst = this;
    }

    void Start () {
        do_.onClick.AddListener(() => {
            ShowUnityAd.inst.ShowAd(tempName);
            StatObj.SetActive(false);
        });


        close_.onClick.AddListener(() => {
            StatObj.SetActive(false);
        });
    }

    public void Init(string name) {
        tempName = name;
        StatObj.SetActive(true);
    }
	void Update () {
	
	}
}
