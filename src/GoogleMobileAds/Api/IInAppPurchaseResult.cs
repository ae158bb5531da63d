#region


#endregion

namespace GoogleMobileAds.Api
{
    /// <summary>
    ///     Interface used for handling the result of an in-app purchase event.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        ///     Consumes the in-app product inventory by removing it from Google Wallet as well as preventing the user from
        ///     receiving any future credit.
        /// </summary>
        void FinishPurchase();

        /// <summary>
        ///     For test apps, this will return the product ID. Production apps use the disregard this value and use the
        ///     SKU value in InAppPurchaseResult instead as the product ID has already been consumed.
        /// </summary>
        string ProductId { get; }
    }
}
