using UnityEngine;

namespace GoogleMobileAds.iOS
{
    /// <summary>
    /// Types of native ad formats.
    /// </summary>
    public struct NativeAdTypes
    {
        /// <summary>
        /// All flags start false in a new struct, so no format is requested unless set.
        /// </summary>
        public bool CustomTemplateAd;
        public bool AppInstallAd;
        public bool ContentAd;
    }
}
