// Stand-in for part of the StartApp ad SDK (not the SDK's code): one ad loads with no network, and
// the back key shows it once.
namespace StartApp
{
    using System;

    public static class StartAppWrapper
    {
        static bool adLoaded;

        public static void loadAd() { adLoaded = true; }

        // Shows the loaded ad and returns true; with none loaded returns false.
        public static bool onBackPressed(string gameObjectName)
        {
            if (!adLoaded) return false;
            adLoaded = false;
            Console.WriteLine("ad: back ad shown");
            return true;
        }
    }
}
