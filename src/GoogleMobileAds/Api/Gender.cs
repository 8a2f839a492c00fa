namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes gender types for users who will see ad targeted via gender demographics.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so a default Gender value means unknown.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
