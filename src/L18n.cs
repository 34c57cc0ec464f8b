/*
 * At Start, puts the localized string for key into the Text component on this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class L18n : MonoBehaviour {
    public string key;

	void Start () {
        GetComponent<Text>().text = Localization.GetString(key);
	}
	
}
