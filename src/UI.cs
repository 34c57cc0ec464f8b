/*
 * Wires the piano screen controls to the MIDIPlayer and KeyTrackin on the same object. It tints
 * the selected material by piano type and makes reset clear both components. It keeps the BPM
 * slider in step with the player's bpm and swaps the play button's sprites with the play state. A
 * back press closes the ad or track popup first, or else returns to scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;
using System.Collections.Generic;
using System;
using System.Linq;





public class UI : MonoBehaviour
{
    public Button backButton;
    public Button playButton;
    public Button resetButton;
    public AudioClip click;
    public Slider BPMSlider;
    public Sprite[] playStates;
    public AudioSource audio;
    public AdPopup adpopup;

    [Header("...")]
    public Material materialSelected;
    public List<Color> materialColorList; // набор семейств цветов


    MIDIPlayer player;
    KeyTrackin keyTrakin;
    
    void Awake()
    {
        player = GetComponent<MIDIPlayer>();
        keyTrakin = GetComponent<KeyTrackin>();
        // Set in Awake so that the static instance is in place before other components' Start
        // methods run.
        AdPopup.instance = adpopup;
    }

    void Start()
    {
        var pType = GlobalObserver.inst.pType;
        int typeIndex = 0;
        if (pType == TypePiano.p2) typeIndex = 1;
        if (pType == TypePiano.p3) typeIndex = 2;
        if (pType == TypePiano.p4) typeIndex = 3;

        materialSelected.SetColor("_Color", materialColorList[typeIndex]);

        resetButton.OnClickAsObservable().Subscribe(_ =>
        {
            player.Reset();
            keyTrakin.Reset();
        }).AddTo(this);
        
        // Skip(1) drops the value the slider emits on subscribe; setting the slider in the
        // midiLoaded handler below also flows back through here as an int cast.
        BPMSlider.OnValueChangedAsObservable().Skip(1).Subscribe(v => player.bpm.Value = (int)v).AddTo(this);
        player.midiLoaded.Subscribe(_ => BPMSlider.value = player.bpm.Value).AddTo(this);

        playButton.OnClickAsObservable().Subscribe(_ =>
            {
                player.Play.Value = !player.Play.Value;
            })
            .AddTo(this);

        player.Play.Subscribe(state =>
            {
                // playStates holds four sprites per piano type: stopped normal, stopped pressed,
                // playing normal and playing pressed. For example, type index 1 while playing uses
                // sprites 6 and 7.
                playButton.image.sprite = playStates[state ? 2 + typeIndex*4 : typeIndex * 4];
                // SpriteState is a struct, so it is copied, changed and then assigned back to the
                // button.
                var spriteState = playButton.spriteState;
                spriteState.pressedSprite = playStates[state ?  3 + typeIndex * 4 : 1 + typeIndex * 4];
                playButton.spriteState = spriteState;
            }).AddTo(this);

        Observable.Merge(resetButton.OnClickAsObservable(), backButton.OnClickAsObservable()).Subscribe(_ => audio.PlayOneShot(click)).AddTo(this);

        // A released Escape key and a back button pointer-up share one handler, and each press
        // closes only the topmost open layer.
        Observable.Merge(Observable.EveryUpdate().AsUnitObservable().Where(_ => Input.GetKeyUp(KeyCode.Escape)),
            backButton.OnPointerUpAsObservable().AsUnitObservable()).Subscribe(_ =>
        {
            if (adpopup.isActiveAndEnabled)
            {
                adpopup.Cancel();
            }
            else if (GetComponent<TrackPopup>().trackPopup.activeSelf)
            {
                GetComponent<TrackPopup>().ClosePopup();
            }
            else
            {
                soundLibrary.Click();
                AdMobController.Instance.SceneLoading();
                SceneManager.LoadScene(0);
            }
        }).AddTo(this);
    }
}
