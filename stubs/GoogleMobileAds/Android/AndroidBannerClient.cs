// Stand-in for the ad SDK's Android banner client: no network and no real ads. It keeps whether
// the banner is shown, tells the listener, and prints each call.
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Android
{
    internal class AndroidBannerClient : IGoogleMobileAdsBannerClient
    {
        internal static AndroidBannerClient last;
        private readonly IAdListener listener;
        internal bool shown;

        public AndroidBannerClient(IAdListener listener)
        {
            this.listener = listener;
            last = this;
        }

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            Engine.Print("ads: banner " + adUnitId + " " + adSize.Width + "x" + adSize.Height + " at " + position);
        }

        public void LoadAd(AdRequest request)
        {
            Engine.Print("ads: banner loaded");
            listener.FireAdLoaded();
        }

        public void ShowBannerView()
        {
            Engine.Print("ads: banner shown");
            shown = true;
            listener.FireAdOpened();
        }

        public void HideBannerView()
        {
            Engine.Print("ads: banner hidden");
            shown = false;
            listener.FireAdClosed();
        }

        public void DestroyBannerView()
        {
            Engine.Print("ads: banner destroyed");
            shown = false;
        }
    }
}
