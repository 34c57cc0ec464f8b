/*
 * Runs the track choice popup for the MIDIPlayer on the same object. Opening the popup stops
 * playback. At start, each toggle's parent is renamed and labelled after the matching TrackList
 * entry. Closing loads the first switched-on toggle, and LoadTrack loads a newly chosen track
 * before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;
using UniRx;

public class TrackPopup : MonoBehaviour
{
    public Button popupButton;
    public GameObject trackPopup;
    public AudioClip showPopup;
    public AudioClip closePopup;
    public AudioSource audio;

    [Header("...")]
    public GameObject trackPadObj;
    
    IEnumerable<Toggle> toggls;
    Toggle loaded;
    MIDIPlayer player;

    void Awake()
    {
        player = GetComponent<MIDIPlayer>();
    }

    void Start()
    {
        popupButton.OnClickAsObservable().Subscribe(_ =>
        {
            player.Play.Value = false;
            audio.PlayOneShot(showPopup);
            trackPopup.SetActive(true);
            trackPadObj.SetActive(true);
        }).AddTo(this);

        toggls = trackPadObj.GetComponentsInChildren<Toggle>();

        // Zip stops at the shorter sequence, so extra toggles or extra track names are left
        // unassigned.
        toggls.Zip(GetComponent<TrackList>().tracks, (tg, track) => new { parent = tg.transform.parent, track }).ToList()
            .ForEach(p =>
            {
                p.parent.name = p.track;
                p.parent.gameObject.GetChild("ButtonImage").GetChild("TrackNameText").GetComponent<Text>().text = p.track;
                p.parent.GetComponent<Item>().item = p.track;
                p.parent.GetComponent<Item>().Subscribe();
            });

    }

    void Load(Func<Toggle,bool> predicate)
    {
        // Takes only the first toggle that passes the predicate and is on; its parent's name is
        // the track name set in Start.
        toggls.Where(predicate).Where(t => t.isOn).Take(1).ToList()
            .ForEach(tg =>
            {
                loaded = tg;
                player.LoadMidi(tg.gameObject.transform.parent.name);
            });
    }

    public void ClosePopup()
    {
        audio.PlayOneShot(closePopup);

        // The predicate ignores its toggle, so this loads a track only while nothing has been
        // loaded yet; with no toggle on at that point, loaded stays null.
        Load(t => loaded == null);
        loaded.isOn = true;

        trackPopup.SetActive(false);
        trackPadObj.SetActive(false);
    }

    public void LoadTrack()
    {

        // Loads the first switched-on toggle other than the current one; the Load call inside
        // ClosePopup then does nothing, because loaded is already set.
        Load(t => t != loaded);

        ClosePopup();
    }

}
