// Stand-in of the AdMob Android plugin: no ad is fetched; it keeps the banner it would show (kind
// and placement, or none) and prints each change.
using UnityEngine;

public enum AdMobAndroidAd { Banner, IABBanner, Leaderboard, MediumRectangle, SmartBanner }

public enum AdMobAdPlacement { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

public static class AdMobAndroid
{
	/// <summary>The banner shown, as "kind at placement", or null.</summary>
	public static string shownBanner { get; private set; }

	public static void init(string iPublisherId)
	{
		Debug.Log("AdMob: init " + iPublisherId);
	}

	public static void createBanner(AdMobAndroidAd iAd, AdMobAdPlacement iPlacement)
	{
		shownBanner = iAd + " at " + iPlacement;
		Debug.Log("AdMob: banner " + shownBanner);
	}

	public static void destroyBanner()
	{
		shownBanner = null;
		Debug.Log("AdMob: no banner");
	}
}

public class AdMobAndroidManager : MonoBehaviour { }

public class AdMobAndroidEventListener : MonoBehaviour { }
