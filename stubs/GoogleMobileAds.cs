// Stand-in for the Google Mobile Ads interstitial API (an ad service): an ad loads at once, and
// Show prints that it is shown, then closes it. Nothing is raised from inside LoadAd.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() => loaded;
        public void Destroy() { loaded = false; }

        public void Show()
        {
            if (!loaded) return;
            Debug.Log("Interstitial ad '" + adUnitId + "' shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
