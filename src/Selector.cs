/*
 * A piano-type tile whose locked state is stored in PlayerPrefs under its GameObject name, with 0
 * meaning locked. Releasing a locked tile opens the ad popup with that name. Releasing an unlocked
 * tile publishes its TypePiano through SelectUI.SelectInst.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Selector : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool isLock;
    public bool lockObserv;
    public Image lockImage;

    private Image img; 

	void Start () {
        img = GetComponent<Image>();
        Unlocker();
	}

    /// <summary>
    /// On first run the inspector's isLock value is saved. After that the stored value wins, so
    /// when ShowUnityAd writes 1 and calls this method again, the tile unlocks.
    /// </summary>
    public void Unlocker()
    {
        if (PlayerPrefs.HasKey(gameObject.name))
        {
            isLock = PlayerPrefs.GetInt(gameObject.name) == 0;
        }
        else
        {
            PlayerPrefs.SetInt(gameObject.name, (isLock) ? 0 : 1);
        }
        lockObserv = isLock;
        lockImage.gameObject.SetActive(isLock);
    }

    public void Loadgame(int chooseBag)
    {
        GlobalObserver.inst.pType = (TypePiano)Enum.Parse(typeof(TypePiano), this.gameObject.name);
        SceneManager.LoadScene(2);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Lerping from gray toward white by 0.2 gives a color that is 80% gray while pressed; the
        // release color is 80% white.
        this.img.color = Color.Lerp(Color.gray, Color.white, 0.2f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        soundLibrary.Click();
        this.img.color = Color.Lerp(Color.white, Color.gray, 0.2f);
        if (lockObserv) {
            popup.inst.Init(gameObject.name);
            return;
        }
        GlobalObserver.inst.pType = (TypePiano)Enum.Parse(typeof(TypePiano), gameObject.name);
        SelectUI.SelectInst.OnNext(GlobalObserver.inst.pType);
    }
}
