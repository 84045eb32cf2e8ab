/*
 * Draws an immediate-mode GUI every frame that drives the TeldatiaAdMob singleton by hand. The
 * first column picks a banner type, the second shows a banner at one of seven alignments, the
 * third simulates rotation, and the last closes the banner or quits.
 */
using UnityEngine;

/// <summary>
/// Manual test screen. It needs a TeldatiaAdMob that has already run Awake, because every control
/// reads TeldatiaAdMob.Instance.
/// </summary>
public class TeldatiaADTest : MonoBehaviour {

	void Start () {
	
	}

    void OnGUI() {
        // Shows the current BannerType, which holds the screen-size choice made in Awake until a
        // button changes it.
        GUI.Label(new Rect(200, 400, 100, 50), TeldatiaAdMob.Instance.BannerType.ToString());

        // Type buttons only set BannerType; the banner does not change until an Open or rotation
        // button creates one.
        if (GUI.Button(new Rect(0, 100, 100, 50), "Pad_320x250")) {
            TeldatiaAdMob.Instance.BannerType = TeldatiaBannerType.Pad_320x250;
        }

        if (GUI.Button(new Rect(0, 160, 100, 50), "Pad_468x60")) {
            TeldatiaAdMob.Instance.BannerType = TeldatiaBannerType.Pad_468x60;
        }

        if (GUI.Button(new Rect(0, 220, 100, 50), "Pad_728x90")) {
            TeldatiaAdMob.Instance.BannerType = TeldatiaBannerType.Pad_728x90;
        }

        if (GUI.Button(new Rect(0, 280, 100, 50), "Phone_320x50")) {
            TeldatiaAdMob.Instance.BannerType = TeldatiaBannerType.Phone_320x50;
        }

        // SmartBanner reaches the plugin as SmartBanner even though GetBannerSize has no size for
        // it.
        if (GUI.Button(new Rect(0, 340, 100, 50), "Smart Banner")) {
            TeldatiaAdMob.Instance.BannerType = TeldatiaBannerType.SmartBanner;
        }

        // Each Open button enables the banner and records its alignment, so a later rotation
        // re-shows it there.
        if (GUI.Button(new Rect(130, 100, 100, 50), "Open BottomLeft")) {
            TeldatiaAdMob.Instance.ShowBanner(TeldatiaADAlignment.BottomLeft);
        }

        if (GUI.Button(new Rect(130, 160, 100, 50), "Open BottomCenter")) {
            TeldatiaAdMob.Instance.ShowBanner(TeldatiaADAlignment.BottomCenter);
        }

        if (GUI.Button(new Rect(130, 220, 100, 50), "Open BottomRight")) {
            TeldatiaAdMob.Instance.ShowBanner(TeldatiaADAlignment.BottomRight);
        }

        if (GUI.Button(new Rect(130, 280, 100, 50), "Open Centered")) {
            TeldatiaAdMob.Instance.ShowBanner(TeldatiaADAlignment.Centered);
        }

        if (GUI.Button(new Rect(130, 340, 100, 50), "Open TopLeft")) {
            TeldatiaAdMob.Instance.ShowBanner(TeldatiaADAlignment.TopLeft);
        }

        if (GUI.Button(new Rect(130, 400, 100, 50), "Open TopCenter")) {
            TeldatiaAdMob.Instance.ShowBanner(TeldatiaADAlignment.TopCenter);
        }

        if (GUI.Button(new Rect(130, 460, 100, 50), "Open Topight")) {
            TeldatiaAdMob.Instance.ShowBanner(TeldatiaADAlignment.TopRight);
        }

        // Rotation buttons re-create the banner only after an Open; before that they just store
        // the orientation.
        if (GUI.Button(new Rect(260, 100, 100, 50), "Portrait")) {
            TeldatiaAdMob.Instance.RotateToOrientaion(DeviceOrientation.Portrait);
        }

        if (GUI.Button(new Rect(260, 160, 100, 50), "LandscapeLeft")) {
            TeldatiaAdMob.Instance.RotateToOrientaion(DeviceOrientation.LandscapeLeft);
        }

        if (GUI.Button(new Rect(260, 220, 100, 50), "LandscapeRight")) {
            TeldatiaAdMob.Instance.RotateToOrientaion(DeviceOrientation.LandscapeRight);
        }

        // Close clears the enabled flag, so rotation buttons stop re-showing the banner.
        if (GUI.Button(new Rect(390, 100, 100, 50), "Close")) {
            TeldatiaAdMob.Instance.HideBanner();
        }

        // Application.Quit has no effect when running in the Unity Editor.
        if (GUI.Button(new Rect(390, 160, 100, 50), "Exit")) {
            Application.Quit();
        }
    }
}
