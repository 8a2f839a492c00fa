namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes the final status of an in-app purchase interaction initiated from an ad click.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Failure is 0, so an unset resolution reads as failure.
        /// </summary>
        Failure = 0,
        Success = 1,
        Cancelled = 2,
        InvalidProduct = 3
    }
}
