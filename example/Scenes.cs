// The example's scenes, built in code as the engine builds them from a scene file.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public static readonly Dictionary<string, UIButton> Buttons = new Dictionary<string, UIButton>();
	public static GameObject Facebook;

	public static readonly Dictionary<string, Action> All = new Dictionary<string, Action>
	{
		["Test"] = () => new GameObject("Test").AddComponent<Test>(),
		["TeldatiaADTest"] = () =>
		{
			// Inactive until its saved field is set, so Awake sees the publisher id.
			GameObject l_AdMob = new GameObject("TeldatiaAdMob");
			l_AdMob.active = false;
			l_AdMob.AddComponent<TeldatiaAdMob>().Android_PublisherID = "pub-0000000000000000";
			l_AdMob.active = true;
			new GameObject("TeldatiaADTest").AddComponent<TeldatiaADTest>();
		},
		["FacebookTest"] = () =>
		{
			Facebook = new GameObject("FacebookTest");
			Facebook.AddComponent<FacebookTest>();
			Facebook.AddComponent<GUITexture>();
		},
		["LPSBanner"] = () =>
		{
			new GameObject("Main Camera").AddComponent<Camera>();
			new GameObject("LPSBannerScene").AddComponent<LPSBannerScene>();
		},
		["UIButtons"] = () =>
		{
			Buttons.Clear();
			UIBtnWWW l_Weblink = UIBtnWWW.Create("Weblink", Vector3.zero);
			l_Weblink.URL = "http://games.example/";
			l_Weblink.delay = 0.5f;
			Buttons["Weblink"] = l_Weblink;
			Buttons["Action"] = UIActionBtn.Create("Action", new Vector3(0, 1, 0));
			UIActionBtn l_Repeat = UIActionBtn.Create("Repeat", new Vector3(0, 2, 0));
			l_Repeat.repeat = true;
			Buttons["Repeat"] = l_Repeat;
		},
	};

	/// <summary>Hands a pointer event to a button, as EZ GUI's manager does.</summary>
	public static void Pointer(string iButton, POINTER_INFO.INPUT_EVENT iEvent)
	{
		POINTER_INFO l_Pointer = new POINTER_INFO { evt = iEvent };
		Buttons[iButton].OnInput(ref l_Pointer);
		Debug.Log(iButton + ": " + Buttons[iButton].controlState + ", ray " + UIManager.instance.RayActive);
	}
}

/// <summary>Once LPSManager's update has finished, builds a 3D plane banner with the first saved banner and opens it.</summary>
public class LPSBannerScene : MonoBehaviour
{
	public static LPSBanner Banner;

	IEnumerator Start()
	{
		Banner = null;
		LPSManager.CreateInstance("99", "com.teldatia.lpstest", false);
		while (LPSManager.Instance.IsUpdating())
			yield return null;
		ArrayList l_List = LPSDataManager.Instance.bannerList;
		if (l_List == null || l_List.Count == 0)
			yield break;
		Hashtable l_Info = l_List[0] as Hashtable;
		WWW l_Loader = new WWW("file:///" + Application.persistentDataPath + "/" + l_Info["img_file"]);
		yield return l_Loader;
		Banner = new LPSBanner();
		Banner.SetTexture(l_Loader.texture);
		Banner.SetBannerURL(l_Info["http_url"] as string);
		LPSDataManager.Instance.BannerADID = l_Info["ad_id"] as string;
		Banner.OpenBanner();
	}

	bool m_Open;

	void Update()
	{
		if (Banner != null && Banner.IsOpen() != m_Open)
		{
			m_Open = Banner.IsOpen();
			Debug.Log(m_Open ? "LPSBanner open, size " + Banner.GetBannerSize() : "LPSBanner closed");
		}
	}
}
