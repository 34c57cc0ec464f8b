// Stand-in for the AdMob interstitial (GoogleMobileAds): no ad network here, so an interstitial
// never loads and so is never shown.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class InterstitialAd
    {
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => Console.WriteLine("admob: interstitial requested");
        public bool IsLoaded() => false;
        public void Show() { }
    }
}
