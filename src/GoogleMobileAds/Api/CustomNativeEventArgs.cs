using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event arguments passed when a native custom ad is clicked. 
    /// </summary>
    public class CustomNativeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the native ad.
        /// </summary>
        public CustomNativeTemplateAd nativeAd { get; set;}
    }
}
