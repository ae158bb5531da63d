/*
 * Banner ad client: creates a view from an ad unit id, size and anchored position, then loads,
 * shows, hides or destroys it.
 */
#region

using GoogleMobileAds.Api;

#endregion

namespace GoogleMobileAds.Common
{
    internal interface IGoogleMobileAdsBannerClient
    {
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
