using GoogleMobileAds.Api;

using System;

namespace GoogleMobileAds.Common
{
    // Interface representing a banner client.
    internal interface IBannerClient
    {
        // Called when an ad request has successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when an ad is clicked.
        event EventHandler<EventArgs> OnAdOpening;

        // Called when the user is about to return to the application after clicking on an ad.
        event EventHandler<EventArgs> OnAdClosed;

        // Called when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a banner.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Makes a request to get an ad.
        void LoadAd(AdRequest request);

        // Shows the banner view on the hierarchy
        void ShowBannerView();

        // Hides the banner view on the hierarchy
        void HideBannerView();

        // Destroys the banner view currently created.
        void DestroyBannerView();
    }
}
