using GoogleMobileAds.Api;

using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Internal interface for an AdLoaderClient. AdLoader provides a way for publishers to request
    /// formatted native ads.
    /// </summary>
    internal interface IAdLoaderClient
    {
        /// <summary>
        /// Internal event triggered when the client has failed to load an ad.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Internal event triggered when the client has loaded a Custom Native Template Ad.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        // Internal function that makes an AdRequest to retrieve a formatted ad for this client.
        /// </summary>
        /// <param name="request">The request should contain a NativeAdType to request</param>
        void LoadAd(AdRequest request);
    }
}
