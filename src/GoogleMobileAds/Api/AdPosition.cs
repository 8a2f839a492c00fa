namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes the position on the screen where the Google Mobile Ads SDK will position a banner
    /// ad.  This enum is currently useful for positioning banner ads but will soon also apply to
    /// interstitial ads.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Explicit values keep each position's number fixed even if members are reordered.
        /// </summary>
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
    }
}
