namespace AppodealAds.Unity
{
    using Android;
    using Common;

    internal class AppodealAdsClientFactory
    {
        internal static IAppodealAdsClient GetAppodealAdsClient()
        {
            #if UNITY_EDITOR

            return new AndroidAppodealClient();
            #elif UNITY_ANDROID

            return new AndroidAppodealClient();
            #elif UNITY_IPHONE

            return new iOSAppodealClient();
            #else

            return new AndroidAppodealClient();
            #endif
        }
    }
}
