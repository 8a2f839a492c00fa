namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Types of Native Ad Formats.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Being the only member, CustomTemplate is also the default value.
        /// </summary>
        CustomTemplate
    }
}
