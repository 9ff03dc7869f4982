// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): a requested ad loads at once,
// showing a loaded ad raises its events and unloads it. Nothing is displayed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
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

    public class AdRequest
    {
        AdRequest(Builder builder)
        {
        }

        public class Builder
        {
            public Builder AddExtra(string key, string value)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
            }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    static class AdEvents
    {
        // Each event comes from the ad SDK on its own: a handler that throws is logged.
        internal static void Raise<T>(EventHandler<T> handler, object sender, T args)
        {
            try
            {
                handler?.Invoke(sender, args);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public class BannerView
    {
        // Stand-in only: the banner created last.
        public static BannerView current;

        public bool isShown { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            current = this;
        }

        /// <summary>
        /// Nothing is loaded and no event follows, unlike the plug-in, which requests a banner ad
        /// here.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            isShown = true;
        }

        public void Hide()
        {
            isShown = false;
        }
    }

    public class InterstitialAd
    {
        // Stand-in only: how many interstitials were shown.
        public static int showCount;

        bool _loaded;
        bool _destroyed;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            if (_destroyed)
            {
                return;
            }
            _loaded = true;
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        public void Show()
        {
            if (!_loaded)
            {
                return;
            }
            _loaded = false;
            showCount++;
            AdEvents.Raise(OnAdClosed, this, EventArgs.Empty);
        }

        public void Destroy()
        {
            _loaded = false;
            _destroyed = true;
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd _instance = new RewardBasedVideoAd();

        public static RewardBasedVideoAd Instance { get { return _instance; } }

        // Stand-in only: how many videos were shown.
        public int showCount;

        bool _loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        RewardBasedVideoAd()
        {
        }

        /// <summary>
        /// The plug-in loads asynchronously and can raise OnAdFailedToLoad. This stub ignores both
        /// arguments and raises OnAdLoaded before returning.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            _loaded = true;
            AdEvents.Raise(OnAdLoaded, this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        // Unloaded before the events: a handler may request the next video during OnAdClosed.
        public void Show()
        {
            if (!_loaded)
            {
                return;
            }
            _loaded = false;
            showCount++;
            AdEvents.Raise(OnAdOpening, this, EventArgs.Empty);
            AdEvents.Raise(OnAdStarted, this, EventArgs.Empty);
            // The plug-in raises these while the user watches and closes the video, with the
            // reward set for the ad unit. Here all four come in this one call, with a fixed
            // reward.
            AdEvents.Raise(OnAdRewarded, this, new Reward { Type = "coins", Amount = 1 });
            AdEvents.Raise(OnAdClosed, this, EventArgs.Empty);
        }
    }
}
