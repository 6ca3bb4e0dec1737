// Stand-in for part of the Appodeal ad SDK (not the SDK's code): the client that the Appodeal calls
// are handed to.
namespace AppodealAds.Unity.Common
{
    public interface IAppodealAdsClient
    {
        void initialize(string appKey, int adTypes);
        void disableLocationPermissionCheck();
        bool isLoaded(int adTypes);
        bool show(int adTypes);
        void hide(int adTypes);
        void onResume();
    }
}
