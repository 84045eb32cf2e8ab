/*
 * Wraps an Android AdMob plugin as a scene singleton that manages one banner. Awake sets Instance,
 * adds the plugin's manager and listener children, picks a banner type from screen size, and calls
 * AdMobAndroid.init; the other public methods rely on that having run. ShowBanner(alignment)
 * records the alignment, sets bEnable and maps to a plugin placement, and the placement overload
 * reads BannerType at call time. RotateToOrientaion uses bEnable and the saved alignment to create
 * the banner again.
 */
using UnityEngine;

public class TeldatiaAdMob : MonoBehaviour {
    /// <summary>
    /// Passed to AdMobAndroid.init in Awake, so it must be set in the Inspector before the object
    /// wakes.
    /// </summary>
    public string Android_PublisherID = string.Empty;
    public string iOS_PublisherID = string.Empty;
    public string iOS_ITUNES_APP_ID = string.Empty;
    /// <summary>
    /// Overwritten by InitBannerType in Awake; later changes are read by the next ShowBanner.
    /// </summary>
    public TeldatiaBannerType BannerType = TeldatiaBannerType.Default;
    /// <summary>
    /// True from ShowBanner until HideBanner or DestroyBanner; RotateToOrientaion re-shows only
    /// while it is true.
    /// </summary>
    private bool bEnable;
    /// <summary>
    /// Chosen once at field initialization: if either side is at least 800, e.g. 1280x720, this
    /// gives 320x70, otherwise 160x35.
    /// </summary>
    private float BannerWidth = Screen.width >= 800 || Screen.height >= 800 ? 320 : 160;
    private float BannerHeight = Screen.width >= 800 || Screen.height >= 800 ? 70 : 35;
    private ScreenOrientation nowOrientation;
    private DeviceOrientation m_TeldatiaDeviceOrientation = DeviceOrientation.Portrait;
    private TeldatiaADAlignment m_TeldatiaADAlignment = TeldatiaADAlignment.TopCenter;
    private static TeldatiaAdMob m_Instance = null;

    public static TeldatiaAdMob Instance {
        get {
            return m_Instance;
        }
    }

    private void Awake() {
        // The first instance claims the singleton; a later one removes only its own component and
        // returns before any init.
        if (m_Instance == null) {
            m_Instance = this;

            // The two children hold the plugin's manager and event listener and are parented to
            // this object.
            GameObject go = new GameObject();
            GameObject go_event = new GameObject();
            go.name = typeof(AdMobAndroidManager).Name;
            go_event.name = typeof(AdMobAndroidEventListener).Name;

            go.AddComponent(typeof(AdMobAndroidManager));
            go_event.AddComponent(typeof(AdMobAndroidEventListener));
            go.transform.parent = this.transform;
            go_event.transform.parent = this.transform;

        } else {
            Destroy(this);
            return;
        }

        this.gameObject.name = this.GetType().ToString();

        DontDestroyOnLoad(this);
        InitBannerType();
        // Init runs after InitBannerType, so the banner type is set before any ShowBanner call.
        AdMobAndroid.init(Android_PublisherID);
    }

    private void Start() {

    }

    private void Update() {

    }

    public void DestroyBanner() {
        bEnable = false;
        AdMobAndroid.destroyBanner();
    }

    // 根據解析度來判斷螢幕寬度
    // 大於等於1024  pad
    // 小於1024  phone
    private void InitBannerType() {
        // The two branches below cover every screen size, so Default never survives this method.
        BannerType = TeldatiaBannerType.Default;

        if (Screen.width >= 1024 || Screen.height >= 1024) {

            BannerType = TeldatiaBannerType.Pad_468x60;

        } else if (Screen.width < 1024 || Screen.height < 1024) {

            // Reached only when both sides are under 1024, e.g. 800x480.
            BannerType = TeldatiaBannerType.Phone_320x50;
        }
    }

    public void ShowBanner(TeldatiaADAlignment iTeldatiaADAlignment) {
        bEnable = true;
        m_TeldatiaADAlignment = iTeldatiaADAlignment;

        // Fallback for any alignment value not listed in the switch.
        AdMobAdPlacement AD_DisplayType = AdMobAdPlacement.TopCenter;

        switch (m_TeldatiaADAlignment) {
            case TeldatiaADAlignment.TopLeft:
                AD_DisplayType = AdMobAdPlacement.TopLeft;
                break;
            case TeldatiaADAlignment.TopCenter:
                AD_DisplayType = AdMobAdPlacement.TopCenter;
                break;
            case TeldatiaADAlignment.TopRight:
                AD_DisplayType = AdMobAdPlacement.TopRight;
                break;
            case TeldatiaADAlignment.BottomLeft:
                AD_DisplayType = AdMobAdPlacement.BottomLeft;
                break;
            case TeldatiaADAlignment.BottomCenter:
                AD_DisplayType = AdMobAdPlacement.BottomCenter;
                break;
            case TeldatiaADAlignment.BottomRight:
                AD_DisplayType = AdMobAdPlacement.BottomRight;
                break;
            case TeldatiaADAlignment.Centered:
                AD_DisplayType = AdMobAdPlacement.Centered;
                break;
        }

        ShowBanner(AD_DisplayType);
    }

    public void ShowBanner(AdMobAdPlacement iAdMobAdPlacement) {
        // The banner type goes through an int and is cast back to the plugin enum.
        AdMobAndroid.createBanner((AdMobAndroidAd)GetAdPluginEnumValue(BannerType), iAdMobAdPlacement);
    }

    public void RotateToOrientaion(DeviceOrientation iTeldatiaDeviceOrientation) {
        // The orientation is stored only while no banner is enabled.
        if (!bEnable) {
            m_TeldatiaDeviceOrientation = iTeldatiaDeviceOrientation;
        }

        Debug.Log("not support this platform");

        // With a banner enabled, it is created again at the saved alignment and current
        // BannerType.
        if (!bEnable) return;

        ShowBanner(m_TeldatiaADAlignment);
    }

    public void HideBanner() {
        bEnable = false;
        // DestroyBanner clears bEnable too and tells the plugin to destroy the banner.
        DestroyBanner();
    }

    /// <summary>
    /// Default shares the phone size; SmartBanner has no case and returns Vector2.zero.
    /// </summary>
    public Vector2 GetBannerSize(TeldatiaBannerType iTeldatiaBannerType) {
        Vector2 AD_Size = Vector2.zero;

        switch (iTeldatiaBannerType) {
            case TeldatiaBannerType.Phone_320x50:
            case TeldatiaBannerType.Default:
                AD_Size = new Vector2(320, 50);
                break;
            case TeldatiaBannerType.Pad_468x60:
                AD_Size = new Vector2(468, 60);
                break;
            case TeldatiaBannerType.Pad_728x90:
                AD_Size = new Vector2(728, 90);
                break;
            case TeldatiaBannerType.Pad_320x250:
                AD_Size = new Vector2(320, 250);
                break;
        }

        return AD_Size;
    }

    /// <summary>
    /// Default and any unlisted value map to the plugin's standard Banner; e.g. Pad_728x90 maps to
    /// Leaderboard.
    /// </summary>
    private int GetAdPluginEnumValue(TeldatiaBannerType iTeldatiaBannerType) {

        switch (iTeldatiaBannerType) {
            case TeldatiaBannerType.Phone_320x50:
            case TeldatiaBannerType.Default:
                return (int)AdMobAndroidAd.Banner;
            case TeldatiaBannerType.Pad_468x60:
                return (int)AdMobAndroidAd.IABBanner;
            case TeldatiaBannerType.Pad_728x90:
                return (int)AdMobAndroidAd.Leaderboard;
            case TeldatiaBannerType.Pad_320x250:
                return (int)AdMobAndroidAd.MediumRectangle;
            case TeldatiaBannerType.SmartBanner:
                return (int)AdMobAndroidAd.SmartBanner;
            default:
                return (int)AdMobAndroidAd.Banner;
        }
    }

}
