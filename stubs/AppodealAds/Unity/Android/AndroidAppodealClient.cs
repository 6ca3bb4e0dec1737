// Stand-in for part of the Appodeal ad SDK (not the SDK's code): no network; the ad types given to
// initialize count as loaded, and showing or hiding an ad prints one line.
namespace AppodealAds.Unity.Android
{
    using System;
    using Api;
    using Common;

    public class AndroidAppodealClient : IAppodealAdsClient
    {
        int loaded;

        public void initialize(string appKey, int adTypes) { loaded |= adTypes; }
        public void disableLocationPermissionCheck() { }
        public bool isLoaded(int adTypes) { return (loaded & adTypes) == adTypes; }

        public bool show(int adTypes)
        {
            bool banner = adTypes == Appodeal.BANNER_BOTTOM || adTypes == Appodeal.BANNER;
            if (!isLoaded(banner ? Appodeal.BANNER : adTypes)) return false;
            Console.WriteLine(banner ? "ad: banner shown" : "ad: interstitial shown");
            return true;
        }

        public void hide(int adTypes) { Console.WriteLine("ad: banner hidden"); }
        public void onResume() { }
    }
}
