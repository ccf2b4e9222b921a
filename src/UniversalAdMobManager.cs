/*
 * Keeps one ad manager alive across scene loads. The first instance initialises the AdMob plugin
 * with both platforms' publisher ids and stores itself in the static instance field. Any later
 * copy destroys its own object. Callers show a banner by its configured name and remove it with
 * DestroyBanner.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class AdMobBannerInfo {
    public string name;
    public string iosAdUnitId;
    public string androidAdUnitId;
    public AdMobBanner type;
    public AdMobLocation location;
}

public class UniversalAdMobManager : MonoBehaviour {
    public string androidPublisherId;
    public string iosPublisherId;
    public AdMobBannerInfo[] banners;

    public static UniversalAdMobManager instance;

    public void Awake() {
        if (instance != null) {
            DestroyImmediate(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        Init();
        instance = this;
    }

    private void Init() {
        AdMob.init(androidPublisherId, iosPublisherId);
    }

    public void ShowBanner(string name) {
        // SingleOrDefault throws if two entries share this name, while an unknown name simply
        // shows nothing.
        AdMobBannerInfo banner = banners.SingleOrDefault(b => b.name == name);
        if (banner != null) {
            AdMob.createBanner(banner.iosAdUnitId, banner.androidAdUnitId, banner.type, banner.location);
        }
    }

    public void DestroyBanner() {
        AdMob.destroyBanner();
    }
}
