/*
 * Interstitial ad client: creates an ad for an ad unit id, loads it with a request, reports
 * whether it is loaded, shows and destroys it, and accepts an in-app purchase listener with an
 * Android public key.
 */
#region

using GoogleMobileAds.Api;

#endregion

namespace GoogleMobileAds.Common
{
    internal interface IGoogleMobileAdsInterstitialClient
    {
        void CreateInterstitialAd(string adUnitId);

        void LoadAd(AdRequest request);

        bool IsLoaded();

        void ShowInterstitial();

        void DestroyInterstitial();

        void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey);
    }
}
