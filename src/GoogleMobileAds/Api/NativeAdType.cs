namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The type of native ad to load.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom native ad.
        /// </summary>
        CustomTemplate,
    }
}
