namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Provides aspects of the custom purchase flow that has been triggered by a game asset.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Notified whenever a purchase has been triggered by game content on an ad.
        /// </summary>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
