using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a user earned reward that can be used to configure a
    /// <see cref="RewardBasedVideoAd"/>.
    /// </summary>
    public class Reward : EventArgs
    {
        /// <summary>
        /// Gets or sets the type of the reward.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the amount of the reward. A reward amount of 0 indicates
        /// no preference.
        /// </summary>
        public double Amount { get; set; }
    }
}
