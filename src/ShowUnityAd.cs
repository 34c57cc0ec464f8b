/*
 * Shows a Unity Ads rewarded video to unlock the item that a tile or toggle names. ShowAd
 * remembers the target name and shows the ad if one is ready, or a toast if not; the result
 * callback unlocks the target only when the ad finishes. The instance persists across scenes, and
 * later copies destroy themselves.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class ShowUnityAd : MonoBehaviour
{
    public static bool isInternetConnected = false;
    public bool UnityTestMode;
    private string tempUnlockObject;

    public static ShowUnityAd inst;
    public string NameObjectInToogle;
    public string description = "Параметры для UnityAdS";
    public string ZoneID = "rewardedVideo";
    public string UnityKey = "Введити UnityID";

    void Awake()
    {
        if (inst == null)
        {
            inst = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    public void ShowAd(string tempObject)
    {
        tempUnlockObject = tempObject;
        if (string.Equals(ZoneID, string.Empty))
        {
            ZoneID = null;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;


        // WaitForAd starts right after Show, so the game stays paused while the ad plays.
        if (Advertisement.IsReady(ZoneID))
        {
            Advertisement.Show(ZoneID, options);
            StartCoroutine(WaitForAd());

        }
        else
        {
            NativeFeatues.inst.ShowLongToast(Localization.GetString("ErrAds"));
        }
    }
    private void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                ADSSetParams();

                break;
            // A skipped ad is only logged, and nothing is unlocked.
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                NativeFeatues.inst.ShowLongToast(Localization.GetString("ErrAds"));
                break;
        }
    }

    private void ADSSetParams()
    {
        // GameObject.Find searches only active objects, so the target must still be active in the
        // current scene when the ad finishes.
        var unlockObject = GameObject.Find(tempUnlockObject);
        if (unlockObject == null)
        {
            Debug.LogError("Error emptyObject");
            return;
        }

        if (unlockObject.GetComponent<Selector>())
        {
            PlayerPrefs.SetInt(tempUnlockObject, 1);
            GameObject.Find(tempUnlockObject).GetComponent<Selector>().Unlocker();
        }
        if (unlockObject.GetComponent<tooglePlayMusic>())
        {
            // This path stores the unlock under NameObjectInToogle, not under the name that was
            // passed to ShowAd.
            GameDate.inst.Setunlock(NameObjectInToogle, 1);
            unlockObject.GetComponent<tooglePlayMusic>().SetUnlock();
        }
    }

    private IEnumerator WaitForAd()
    {
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        // Waits one frame before polling isShowing so the ad has a frame to start. Afterwards
        // timeScale returns to whatever it was before, not to a forced 1.
        yield return null;

        while (Advertisement.isShowing)
        {
            yield return null;
        }
        Time.timeScale = currentTimeScale;
    }
    
}
