/*
 * Drives the instrument and mode selection screen through two static subjects. SelectInst shows
 * only the highlight image of the chosen piano type. PlayMode switches the Select child between
 * the two mode buttons. The next button loads scene 2.
 */
using System.Linq;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class SelectUI : MonoBehaviour
{
    /// <summary>
    /// These are static, so they are shared across instances and outlive this screen; PlayMode
    /// replays its latest value to new subscribers and starts as false.
    /// </summary>
    public static Subject<TypePiano> SelectInst = new Subject<TypePiano>();
    public static BehaviorSubject<bool> PlayMode = new BehaviorSubject<bool>(false);
    private const string instTag = "InstSelect";

    public Button impMode;
    public Button playMode;
    public Button nextButton;


    private void Start()
    {
        GameObject.FindGameObjectsWithTag(instTag).Select(go => go.GetComponent<Image>()).ToList().ForEach(image =>
        {
            // Each tagged image's parent object name must exactly match a TypePiano member, or
            // Enum.Parse throws.
            var pType = (TypePiano)Enum.Parse(typeof(TypePiano), image.gameObject.transform.parent.gameObject.name);
            SelectInst.Select(t => t == pType).Subscribe(selected => image.gameObject.SetActive(selected)).AddTo(image);
        });

        Observable.Merge(impMode.OnClickAsObservable(),
                        playMode.OnClickAsObservable(),
                        nextButton.OnClickAsObservable()).Subscribe(_ => soundLibrary.Click());

        impMode.OnClickAsObservable().Subscribe(_ => PlayMode.OnNext(false)).AddTo(this);
        playMode.OnClickAsObservable().Subscribe(_ => PlayMode.OnNext(true)).AddTo(this);

        nextButton.OnClickAsObservable().Subscribe(_ =>
        {
            SceneManager.LoadScene(2);
        }).AddTo(this);

        PlayMode.Subscribe(play =>
            {
                impMode.gameObject.GetChild("Select").SetActive(!play);
                playMode.gameObject.GetChild("Select").SetActive(play);
            }).AddTo(this);

        // SelectInst does not replay past values, so the current type is pushed last, after every
        // image has subscribed, to show its highlight at start.
        SelectInst.OnNext(GlobalObserver.inst.pType);
    }
}
