/*
 * A piano-type button that acts only when unlocked. A click records the TypePiano named by its
 * GameObject and opens NextWindow, while a lock icon mirrors the Unlock state.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class NextBtnAndSelectType : MonoBehaviour, IPointerUpHandler {
    public ReactiveProperty<bool> Unlock = new ReactiveProperty<bool>(false);
    public GameObject NextWindow;
    public GameObject unlockIcon;

    public bool notUnlocked;

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!Unlock.Value) { return; }
    }

    void Start()
    {
        // A ReactiveProperty emits its current value on subscribe, so the icon is set at once and
        // then again on each change.
        Unlock.Subscribe(b => {
            unlockIcon.SetActive(!b);
        });
        this.gameObject.GetComponent<Button>().onClick.AsObservable().Subscribe(b => {
            if (!Unlock.Value) { return; }
            GlobalObserver.inst.pType = (TypePiano)Enum.Parse(typeof(TypePiano), this.gameObject.name);
            NextWindow.SetActive(true);
        });
        SetUnlock();
    }

    public void SetUnlock()
    {
        // A stored state of 0 locks and 1 unlocks. A state of 2 takes the inspector value
        // notUnlocked and saves it back as 1 or 0, so later calls hit the first two branches. Any
        // other value leaves Unlock unchanged.
        var hUnlock = GameDate.inst.GetUnlock(this.gameObject.name);
        if (hUnlock == 0) { Unlock.Value = false; }
        else if (hUnlock == 1) { Unlock.Value = true; }
        else if (hUnlock == 2) {
            Unlock.Value = notUnlocked;
            GameDate.inst.Setunlock(this.gameObject.name, notUnlocked ? 1 : 0);
        }
    }

}
