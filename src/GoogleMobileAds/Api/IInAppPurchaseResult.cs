namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Exposes the automatically recorded purchase data that resulted from an in-app purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Returns the unique distributor assigned id for this purchase.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        ///  Finishes this in-app purchase. Subsequent calls are a no-op.
        /// </summary>
        void FinishPurchase();
    }
}
