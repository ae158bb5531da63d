/*
 * Keeps one banner client and one interstitial client. Banner and Interstitial create each on
 * first use from its unit id, build the view or ad, and send a first load request. One static
 * listener instance is passed to both factory calls and logs each ad event through Debug.Log.
 * Callers use only the static methods; the clients stay private.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// The game's ads: a bottom banner and an interstitial, each created and loaded on first use. It
/// listens to both and logs their events.
/// </summary>
public class GoogleMobileAdsDemoScript : IAdListener
{
	/// <summary>
	/// Both ids are read only when a client is first created, so changing them later leaves
	/// existing clients as they are.
	/// </summary>
	public static string bannerAdUnitId = "ca-app-pub-0000000000000000/0000000000";
	public static string interstitialAdUnitId = "ca-app-pub-0000000000000000/1111111111";
	private static GoogleMobileAdsDemoScript listener = new GoogleMobileAdsDemoScript ();
	private static IGoogleMobileAdsBannerClient banner;
	private static IGoogleMobileAdsInterstitialClient interstitial;

	static IGoogleMobileAdsBannerClient Banner ()
	{
		if (banner == null) {
			banner = GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient (listener);
			banner.CreateBannerView (bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
			banner.LoadAd (new AdRequest ());
		}
		return banner;
	}

	static IGoogleMobileAdsInterstitialClient Interstitial ()
	{
		if (interstitial == null) {
			interstitial = GoogleMobileAdsClientFactory.GetGoogleMobileAdsInterstitialClient (listener);
			interstitial.CreateInterstitialAd (interstitialAdUnitId);
			interstitial.LoadAd (new AdRequest ());
		}
		return interstitial;
	}

	public static void ShowBanner ()
	{
		Banner ().ShowBannerView ();
	}

	public static void HideBanner ()
	{
		Banner ().HideBannerView ();
	}

	public static void ShowInterstitial ()
	{
		// The ad is shown only once it has loaded; otherwise the call does nothing.
		// RequestInterstitial sends another load request.
		if (Interstitial ().IsLoaded ()) {
			interstitial.ShowInterstitial ();
		}
	}

	public static void RequestInterstitial ()
	{
		Interstitial ().LoadAd (new AdRequest ());
	}

	public void FireAdLoaded ()
	{
		print ("Ad loaded");
	}

	public void FireAdFailedToLoad (string message)
	{
		print ("Ad failed to load: " + message);
	}

	public void FireAdOpened ()
	{
		print ("Ad opened");
	}

	public void FireAdClosing ()
	{
		print ("Ad closing");
	}

	public void FireAdClosed ()
	{
		print ("Ad closed");
	}

	public void FireAdLeftApplication ()
	{
		print ("Ad left application");
	}

	static void print (string message)
	{
		Debug.Log (message);
	}
}
