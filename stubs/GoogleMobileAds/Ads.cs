// Stand-in for the ads SDK's types that src/GoogleMobileAds does not hold. There is no ad network
// here: a load fills at once with a blank test ad, unless MobileAds.Fill is off; a failed load is
// reported on the next frame, never inside the load call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>Stand-in only: false makes every load fail, as with no network.</summary>
        public static bool Fill = true;

        /// <summary>Starts the SDK for this run, with a fresh rewarded-video instance.</summary>
        public static void Initialize(string appId) => RewardBasedVideoAd.instance = null;
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
    }

    public class CustomNativeTemplateAd
    {
    }

    /// <summary>Single-use: once shown, it loads no more.</summary>
    public class InterstitialAd
    {
        bool loaded, shown;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => loaded = MobileAds.Fill && !shown;
        public bool IsLoaded() => loaded;

        /// <summary>Shows the loaded ad, which the viewer closes at once.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            shown = true;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request)
        {
            if (MobileAds.Fill) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else AdEvents.NextFrame(() => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" }));
        }

        /// <summary>Nothing is drawn here.</summary>
        public void Show() { }
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        bool loaded;

        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) => loaded = MobileAds.Fill;
        public bool IsLoaded() => loaded;

        /// <summary>Plays the loaded video through: the reward, then the close.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Delivers the SDK's late reports from the frame loop.</summary>
    class AdEvents : MonoBehaviour
    {
        static AdEvents instance;
        readonly List<Action> pending = new List<Action>();

        public static void NextFrame(Action report)
        {
            if (!instance)
            {
                instance = new GameObject("AdEvents").AddComponent<AdEvents>();
                DontDestroyOnLoad(instance.gameObject);
            }
            instance.pending.Add(report);
        }

        void Update()
        {
            Action[] due = pending.ToArray();
            pending.Clear();
            foreach (Action report in due)
            {
                report();
            }
        }
    }
}
