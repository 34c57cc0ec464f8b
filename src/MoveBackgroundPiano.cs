/*
 * Each frame while enabled, copies transView's x position onto this object when that value
 * changes, leaving this object's own y and z unchanged.
 */
using UnityEngine;
using System;
using UniRx;

public class MoveBackgroundPiano : MonoBehaviour
{
    public Transform transView;


    void OnEnable ()
    {
        transView.ObserveEveryValueChanged(t => t.position.x).TakeUntilDisable(this).Subscribe(v => 
        {
            transform.position = new Vector3(v, transform.position.y, transform.position.z);
        }).AddTo(this);
    }
	


}
