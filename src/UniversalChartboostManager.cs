/*
 * Keeps a single Chartboost setup alive across scene loads. The first instance initialises the
 * plugin with both platforms' credentials, pre-caches an interstitial for every configured
 * location and, if enabled, caches the More Apps page. Later copies destroy themselves. While
 * enabled, it listens for dismissals and re-caches the ad that just closed, so the next show has
 * content ready.
 */
using UnityEngine;

public class UniversalChartboostManager : MonoBehaviour {

    public CBLocation[] locations;
    public bool cacheInterstitials = true;
    public bool cacheMoreApps = true;
    /// <summary>
    /// Static so the guard in Awake holds across scene loads; nothing here resets it to false.
    /// </summary>
    private static bool isCreated = false;
    public string androidAppId;
    public string androidAppSignature;
    public string iosAppId;
    public string iosAppSignature;

    public void Awake() {
        if (isCreated) {
            DestroyImmediate(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        isCreated = true;
        Init();
    }

    public void OnEnable() {
        Chartboost.didFinishInterstitialEvent += InterstitialFinished;
        Chartboost.didFinishMoreAppsEvent += MoreAppsFinished;
    }

    public void OnDisable() {
        Chartboost.didFinishInterstitialEvent -= InterstitialFinished;
        Chartboost.didFinishMoreAppsEvent -= MoreAppsFinished;
    }

    private void InterstitialFinished(string parameter) {
        if (cacheInterstitials && parameter == "dismiss") {
            Chartboost.cacheInterstitial(currentLocation);
        }
    }

    private void MoreAppsFinished(string parameter) {
        if (cacheMoreApps && parameter == "dismiss") {
            Chartboost.cacheMoreApps();
        }
    }

    private void Init() {
        Chartboost.init(androidAppId, androidAppSignature, iosAppId, iosAppSignature, true);
        if (cacheInterstitials) {
            foreach (CBLocation location in locations) {
                CacheInterstitial(location);
            }
        }
        if (cacheMoreApps) {
            CacheMoreApps();
        }
    }

    /// <summary>
    /// Records the location of the last shown interstitial so InterstitialFinished re-caches that
    /// same one; it stays Default until ShowInterstitial is called.
    /// </summary>
    private static CBLocation currentLocation = CBLocation.Default;
    public static void ShowInterstitial(CBLocation location) {
        Chartboost.showInterstitial(location);
        currentLocation = location;
    }

    public static void CacheInterstitial(CBLocation location) {
        Chartboost.cacheInterstitial(location);
    }

    public static void ShowMoreApps() {
        Chartboost.showMoreApps();
    }

    public static void CacheMoreApps() {
        Chartboost.cacheMoreApps();
    }
}
