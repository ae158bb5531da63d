#region


#endregion

namespace GoogleMobileAds.Api
{
    /// <summary>
    ///     Interface used for notifying publishers of in-app purchase events fired from the
    ///     ad.
    /// </summary>
    public interface IInAppPurchaseHandler
    {
        /// <summary>
        ///     Test-only method used to simulate an in-app purchase completion. All valid
        ///     in-app purchases will call this method when passing in the SKU of the product
        ///     being purchased. Test apps will call this method as a result of the user
        ///     completing a purchase through the in-app purchase prompt.This will also
        ///     automatically handle calling <c>FinishPurchase</c> on the result.
        /// </summary>
        /// <param name="result"><c>IInAppPurchaseResult</c> returned from a completed test
        ///     or valid purchase.</param>
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        ///     Used to determine whether or not `OnInAppPurchaseFinished` should be called.
        ///     Called whenevr creating an in-app purchase prompt for the user.
        /// </summary>
        /// <param name="sku">SKU of the inventory item passed into the prompt.</param>
        /// <returns>If true, the purchase will succeed and call
        ///     <c>OnInAppPurchaseFinished</c> once completed. If false, the purchase will
        ///     fail and return an error to the ad.</returns>
        bool IsValidPurchase(string sku);

        /// <summary>
        ///     Used to add an extra layer of security by encrypting the token of an in-app
        ///     purchase before passing it to the handler. Please see project website for
        ///     more information on using C#.
        /// </summary>
        /// <value>
        ///     Cryptographic key encoded in base 64.
        /// </value>
        string AndroidPublicKey { get; }
    }
}
