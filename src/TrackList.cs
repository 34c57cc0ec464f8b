/*
 * Holds the track names that TrackPopup assigns to its toggles, in order.
 */
using System.ComponentModel.Design.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class TrackList : MonoBehaviour
{
    public string[] tracks;
}
