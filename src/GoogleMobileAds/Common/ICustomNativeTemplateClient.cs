using System.Collections.Generic;

using UnityEngine;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Internal custom native template client interface. Native Custom Templates are formats that are
    /// defined in the Google Ad Manager UI. For more information on Google Ad Manager and
    /// Custom Native Templates see
    /// <see href="https://support.google.com/dfp_premium/topic/6322304">Native Ads Guide</see>.
    /// </summary>
    internal interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Returns the underlying ad request id String.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Returns the underlying ad image's byte array.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Returns all of the underlying ad request's asset names.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns the underlying ad's text of the requested asset name.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Performs the click action of the native ad with the requested asset name.
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Records the impression of the native ad.
        /// </summary>
        void RecordImpression();
    }
}
