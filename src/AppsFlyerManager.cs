/*
 * Keeps this object across scene loads and starts the AppsFlyer SDK when it first runs.
 */
using UnityEngine;

public class AppsFlyerManager : MonoBehaviour
{
    private void Start()
    {
        DontDestroyOnLoad(this);

        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
    }
}
