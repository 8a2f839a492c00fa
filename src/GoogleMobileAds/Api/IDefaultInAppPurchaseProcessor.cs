namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Provides aspects of the in-app purchase flow that has been automated by the Google Mobile Ads
    /// SDK.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Returns the public key used for integrity checking. Returning a non-null and non-empty
        /// value will enable signing whenever a method is called that returns purchase data.
        /// </summary>
        string AndroidPublicKey { get; }

        /// <summary>
        /// Notified whenever an in-app purchase has been resolved as a success by either an in-app ad
        /// click or an in-app purchase gesture during normal steady-state game play.
        /// </summary>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Called before the transaction is finished and may be used by the game to skip purchases for
        /// which no valid SKU is assigned.
        /// </summary>
        /// <param name="sku">The product identifier of the purchase.</param>
        /// <returns>Returning <c>false</c> will never finish the transaction. Hence returning
        /// <c>false</c> must only be used sparingly.</returns>
        bool IsValidPurchase(string sku);
    }
}
