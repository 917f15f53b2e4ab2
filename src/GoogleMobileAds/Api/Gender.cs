namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender. These correspond to the Android Gender constants.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Gender male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Gender female.
        /// </summary>
        Female = 2
    }
}
