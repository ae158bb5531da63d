// Stand-in for the ad SDK's Android interstitial client: no network and no real ads. It keeps
// whether the interstitial is loaded or shown, tells the listener, and prints each call.
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Android
{
    internal class AndroidInterstitialClient : IGoogleMobileAdsInterstitialClient
    {
        internal static AndroidInterstitialClient last;
        private readonly IAdListener listener;
        internal bool loaded, shown;

        public AndroidInterstitialClient(IAdListener listener)
        {
            this.listener = listener;
            last = this;
        }

        public void CreateInterstitialAd(string adUnitId)
        {
            Engine.Print("ads: interstitial " + adUnitId);
        }

        public void LoadAd(AdRequest request)
        {
            Engine.Print("ads: interstitial loaded");
            loaded = true;
            shown = false;
            listener.FireAdLoaded();
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void ShowInterstitial()
        {
            Engine.Print("ads: interstitial shown");
            loaded = false;
            shown = true;
            listener.FireAdOpened();
        }

        public void DestroyInterstitial()
        {
            Engine.Print("ads: interstitial destroyed");
            loaded = shown = false;
        }

        public void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey)
        {
            Engine.Print("ads: in-app purchase params set");
        }
    }
}
