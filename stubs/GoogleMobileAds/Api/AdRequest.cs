// Stand-in for the ad SDK's AdRequest: a request with no targeting.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }
}
