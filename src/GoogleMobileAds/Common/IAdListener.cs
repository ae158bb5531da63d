/*
 * Callbacks that raise ad lifecycle events: loaded, failed to load, opened, closing, closed and
 * left the application.
 */
#region


#endregion

namespace GoogleMobileAds.Common
{
    internal interface IAdListener
    {
        void FireAdLoaded();

        void FireAdFailedToLoad(string message);

        void FireAdOpened();

        void FireAdClosing();

        void FireAdClosed();

        void FireAdLeftApplication();
    }
}
