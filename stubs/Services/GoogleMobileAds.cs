// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): no network; an ad that is asked for loads on a later frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Empty in this stub, and nothing checks that it ran: ads load either way, while the real
        /// plugin starts the ads SDK here.
        /// </summary>
        public static void Initialize(string appId)
        {
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }

        // Calls each handler, skipping those whose target is a destroyed UnityEngine.Object (a listener that is gone).
        internal static void Raise<T>(EventHandler<T> handler, object sender, T args)
        {
            if (handler == null)
            {
                return;
            }
            foreach (EventHandler<T> h in handler.GetInvocationList())
            {
                UnityEngine.Object target = h.Target as UnityEngine.Object;
                if (!ReferenceEquals(target, null) && target == null)
                {
                    continue;
                }
                h(sender, args);
            }
        }
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            private readonly AdRequest request = new AdRequest();

            /// <summary>
            /// Every builder setting is dropped, so the built request carries nothing.
            /// </summary>
            public Builder AddKeyword(string keyword)
            {
                return this;
            }

            public Builder SetBirthday(DateTime birthday)
            {
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tag)
            {
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                return this;
            }

            public AdRequest Build()
            {
                return request;
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        private AdSize()
        {
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private bool destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        /// <summary>
        /// Always succeeds on the next Engine.Step unless Destroy came first; OnAdFailedToLoad is
        /// never raised in this stub, while the real SDK's load can fail.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Engine.RunNextFrame(() =>
            {
                if (!destroyed)
                {
                    MobileAds.Raise(OnAdLoaded, this, EventArgs.Empty);
                }
            });
        }

        public void Destroy()
        {
            destroyed = true;
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private bool loaded;
        private bool destroyed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Engine.RunNextFrame(() =>
            {
                if (!destroyed)
                {
                    loaded = true;
                    MobileAds.Raise(OnAdLoaded, this, EventArgs.Empty);
                }
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Opening and closed both fire inside this call with nothing shown; the real SDK raises
        /// OnAdClosed only when the player dismisses the ad.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            MobileAds.Raise(OnAdOpening, this, EventArgs.Empty);
            MobileAds.Raise(OnAdClosed, this, EventArgs.Empty);
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RewardBasedVideoAd();
                }
                return instance;
            }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private bool loaded;

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Engine.RunNextFrame(() =>
            {
                loaded = true;
                MobileAds.Raise(OnAdLoaded, this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            MobileAds.Raise(OnAdOpening, this, EventArgs.Empty);
            MobileAds.Raise(OnAdStarted, this, EventArgs.Empty);
            // The reward is fixed here, while the real one takes its type and amount from the ad
            // unit's settings.
            MobileAds.Raise(OnAdRewarded, this, new Reward { Type = "coins", Amount = 1 });
            MobileAds.Raise(OnAdClosed, this, EventArgs.Empty);
        }
    }
}
