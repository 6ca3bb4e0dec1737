/*
 * Sets up Appodeal interstitial and banner ads at start when GameManager allows ads, and resumes
 * the SDK when the app regains focus. Static helpers show an interstitial only once it is loaded,
 * and show or hide the bottom banner.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class advertController : MonoBehaviour
{
    void Start()
    {
        // Инициализация рекламных блоков
        if (GameManager.Instance.AdIsWorking)
        {
            string appKey = "YOUR_APPODEAL_APP_KEY";

            Appodeal.disableLocationPermissionCheck();
            // Both ad types are requested in a single call by combining their flags with bitwise
            // OR.
            Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.BANNER);
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            Appodeal.onResume();
        }
    }

    // Показ межстраничной рекламы
    public static void ShowInterstitial()
    {
        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
            Appodeal.show(Appodeal.INTERSTITIAL);
    }

    public static void ShowBanner()
    {
        Appodeal.show(Appodeal.BANNER_BOTTOM);
    }

    public static void HideBanner()
    {
        Appodeal.hide(Appodeal.BANNER);
    }
}
