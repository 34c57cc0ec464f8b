using UnityEngine;
using UnityEngine.Advertisements;
using UniRx;

[RequireComponent(typeof(CanvasGroup))]
public class AdPopup : MonoBehaviour
{
    const string zone = "rewardedVideo";
    public static AdPopup instance;
   

    static void Click()
    {
    }

    static void BackClick()
    {
    }

    /// <summary>
    /// instance must be assigned before Show or Close is called.
    /// </summary>
    public static void Show()
    {
        Click();
        instance.gameObject.SetActive(true);

    }


    public static void Close()
    {
        instance.gameObject.SetActive(false);
 
    }

    public void Cancel()
    {
        BackClick();
        Result.OnNext(ShowResult.Skipped);
       Close();
    }

  

    public void ShowRewardedVideo()
    {
        Click();
        if (Advertisement.IsReady (zone))
        {
            // The ad's own result is forwarded unchanged. The popup closes at once, and the result
            // arrives later.
            Advertisement.Show(zone, new ShowOptions { resultCallback = Result.OnNext});
            
            Close();
        }
        else
        {
            Result.OnNext(ShowResult.Failed);
          Close();
#if UNITY_ANDROID
            GetComponent<AndroidExtras>().showToast(Localization.GetString("ErrAds"));
#endif
        }
    }

    /// <summary>
    /// Carries every outcome: a shown ad's result, Skipped on cancel, and Failed when no ad is
    /// ready.
    /// </summary>
    public static Subject<ShowResult> Result = new Subject<ShowResult>();
}
