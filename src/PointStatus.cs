/*
 * Exposes the most recently awakened instance through the static inst field.
 */
using UnityEngine;

public class PointStatus : MonoBehaviour {
    public static PointStatus inst;

    void Awake()
    {
        inst = this;
    }
    void Start () {
	
	}
	
	void Update () {
	
	}
}
