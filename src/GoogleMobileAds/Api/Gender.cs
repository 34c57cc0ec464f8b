using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Unknown is 0, so a default Gender reads as unknown.
    /// </summary>
    public enum Gender
    {
        // Specifies that the user's gender is unknown.
        Unknown,
        
        // Specifies that the user is male.
        Male,

        // Specifies that the user is female.
        Female,        
    }
}
