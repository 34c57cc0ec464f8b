using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// CustomTemplate is the only member, with value 0.
    /// </summary>
    public enum NativeAdType
    {
        // Specifies that the native ad is a custom template ad.
        CustomTemplate,
    }
}
