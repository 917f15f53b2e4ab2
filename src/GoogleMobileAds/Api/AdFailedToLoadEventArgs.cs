using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event arguments passed when an ad fails to load.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the message explaining why an ad failed to load.
        /// </summary>
        public string Message { get; set;}
    }
}
