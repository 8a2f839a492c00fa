namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Provides access to resolving processed in-app purchases. Callers are expected to use this class
    /// to either complete or abort purchases that are initiated by the
    /// <see cref="ICustomInAppPurchaseProcessor"/>.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Returns the unique distributor assigned id for this purchase.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        ///  Finishes this in-app purchase. Subsequent calls are a no-op.
        /// </summary>
        /// <param name="resolution">Use <c>PurchaseResolutionType.Success</c> to confirm a purchase;
        /// otherwise the purchase will be aborted.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
