/*
 * Subscribes to this GameObject's Button clicks and passes a fixed value to Application.OpenURL on
 * each click.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class moregames : MonoBehaviour {

    void Start () {
        gameObject.GetComponent<Button>().OnClickAsObservable().Subscribe(b => {
            Application.OpenURL(string.Empty);
        });
	}

    void Update () {
	
	}
}
