// Stand-in for part of the Appodeal ad SDK (not the SDK's code): the constants and calls that
// advertController makes, each handed to the client that AppodealAdsClientFactory returns.
namespace AppodealAds.Unity.Api
{
    using Common;

    public class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;

        static IAppodealAdsClient client;

        static IAppodealAdsClient Client
        {
            get { return client ?? (client = AppodealAdsClientFactory.GetAppodealAdsClient()); }
        }

        public static void initialize(string appKey, int adTypes) { Client.initialize(appKey, adTypes); }
        public static void disableLocationPermissionCheck() { Client.disableLocationPermissionCheck(); }
        public static bool isLoaded(int adTypes) { return Client.isLoaded(adTypes); }
        public static bool show(int adTypes) { return Client.show(adTypes); }
        public static void hide(int adTypes) { Client.hide(adTypes); }
        public static void onResume() { Client.onResume(); }
    }
}
