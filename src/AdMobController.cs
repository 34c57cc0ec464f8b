using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Kept once across scenes like ShowUnityAd. Before every scene change SceneLoading shows the
/// interstitial when one is loaded and asks for the next.
/// </summary>
public class AdMobController : MonoBehaviour
{
    public static AdMobController Instance;
    public string interstitialId;

    InterstitialAd interstitial;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
            RequestInterstitial();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest());
    }

    public void SceneLoading()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        RequestInterstitial();
    }
}
