/*
 * Forwards in-app purchase callbacks: reports a finished purchase and answers whether a SKU is
 * valid.
 */
#region

using GoogleMobileAds.Api;

#endregion

namespace GoogleMobileAds.Common
{
    internal interface IInAppPurchaseListener
    {
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);

        bool FireIsValidPurchase(string sku);
    }
}
