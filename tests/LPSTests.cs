/*
 * Runs the Test scene and the LPS managers against the local server to check the whole update: the
 * server and content requests, the settings saved under Teldatia/LPS, the downloaded banner and
 * joystick images, and what LPSManager then draws. Further tests cover the banner's delayed cross,
 * its click and close logging, closing by itself after openSec, rotation between launches, the
 * joystick link, the canUseLPS rule, request fields, saved settings, a refused banner file name,
 * and a network failure. Loading twice on one data folder acts as a second launch.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LPSTests
{
	[Fact]
	public void TestScene_UpdatesFromTheServerThenBuildsBannerAndJoystick()
	{
		string l_Data = Scene.NewData();
		Scene.Load("Test", l_Data);
		// IsUpdating turning false marks the end of the update, so every request checked below has
		// been made by then.
		Assert.True(Host.Until(() => !LPSManager.Instance.IsUpdating(), 20));

		foreach (string l_Path in new[] { "/lps/CountryID", "/lps/PageViewLog_Type3", "/lps/LPS_Version", "/content/2/list.json", "/content/2/Init.json", "/lps/Server_Version", "/lps/LPSInfo", "/lps/BannerPlayList", "/lps/JoyStickInfo" })
			Assert.NotEmpty(Scene.Requests(l_Path));
		// Spaces are removed so the check does not depend on how the saved JSON is laid out.
		Assert.Contains("\"version\":\"2\"", File.ReadAllText(Path.Combine(l_Data, "Teldatia/LPS/Init")).Replace(" ", ""));
		Assert.Equal(2, LPSConfigManager.Instance.versionCode);
		Assert.Equal("158", LPSDataManager.Instance.countryID);
		Assert.Equal("8", LPSDataManager.Instance.openSec);
		Assert.True(File.Exists(Path.Combine(l_Data, "banner1.png")) && File.Exists(Path.Combine(l_Data, "banner2.png")));
		Assert.True(File.Exists(Path.Combine(l_Data, "Joy/4.png")));
		Assert.Contains("UpdateFinish", Host.Log);
		// The banner can be drawn up to two seconds after the update ends.
		Assert.True(Host.Until(() => Scene.Drawn("texture (400, 200, 480, 320) banner2.png"), 2));
		Assert.True(LPSManager.Instance.IsOpenLPS());
		Assert.True(Scene.Drawn("button (150, 150, 96, 96)"));
		Assert.DoesNotContain(Host.Log, iLine => iLine.StartsWith("Exception"));
	}

	[Fact]
	public void Banner_ShowsTheCrossLater_OpensItsURL_AndTheCrossReportsTheStayTime()
	{
		Scene.Load("Test");
		Assert.True(Host.Until(() => Scene.Drawn("banner2.png"), 20));
		// The cross is not drawn together with the banner; it must appear within the next three
		// seconds.
		Assert.False(Scene.Drawn("LPS_Cross"));
		Assert.True(Host.Until(() => Scene.Drawn("LPS_Cross"), 3));
		// A 64-pixel cross at (844, 168) has its centre at (876, 200), by the top-right corner
		// (880, 200) of the 480x320 banner at (400, 200).
		Assert.True(Scene.Drawn("texture (844, 168, 64, 64) LPS_Cross"));

		// (640, 360) is the banner's centre, well away from the cross.
		Host.Click(640, 360);
		Host.Frames(1);
		Assert.Equal("http://games.example/ad/102", Host.OpenedURLs.Single());
		Assert.True(Scene.WaitForRequest("/lps/PageViewLog_Type2"));
		Assert.Contains("ad_id=102", Scene.Requests("/lps/PageViewLog_Type2")[0]);

		bool l_Closed = false;
		LPSManager.Instance.OnBannerClose += () => l_Closed = true;
		// (870, 190) falls inside the cross square, which runs from (844, 168) to (908, 232).
		Host.Click(870, 190);
		Host.Frames(1);
		Assert.True(l_Closed);
		Assert.False(LPSManager.Instance.IsOpenLPS());
		Assert.Single(Host.OpenedURLs);
		Assert.True(Scene.WaitForRequest("/lps/PageViewLog_Type1"));
		// stay_time is read from the request line up to the next space; the range 1 to 10 seconds
		// covers the wait for the cross and the clicks.
		float l_Stay = float.Parse(Scene.Requests("/lps/PageViewLog_Type1")[0].Split("stay_time=")[1].Split(' ')[0]);
		Assert.InRange(l_Stay, 1, 10);
	}

	[Fact]
	public void Banner_ClosesItselfAfterOpenSec_AndRotatesAcrossLaunches()
	{
		string l_Data = Scene.NewData();
		Scene.Load("Test", l_Data);
		Assert.True(Host.Until(() => Scene.Drawn("banner2.png"), 20));
		bool l_Closed = false;
		LPSManager.Instance.OnBannerClose += () => l_Closed = true;
		// Nothing is clicked, so the close must come from the openSec timer, which is 8 seconds in
		// the first test.
		Assert.True(Host.Until(() => l_Closed, 10));
		Assert.False(Scene.Drawn("banner2.png"));

		// Loading again on the same folder is a second launch: the other banner is shown and the
		// play list is not requested again.
		Scene.Load("Test", l_Data);
		Assert.True(Host.Until(() => Scene.Drawn("banner1.png"), 20));
		Assert.Empty(Scene.Requests("/lps/BannerPlayList"));
	}

	[Fact]
	public void Joystick_DrawsItsFramesInTurn_AndAClickOpensTheLinkWithTheUsersValues()
	{
		Scene.Load("Test");
		// Waiting for frame 3.png checks that the joystick frames change over time.
		Assert.True(Host.Until(() => Scene.Drawn("button (150, 150, 96, 96) 3.png"), 20));
		Assert.Equal(new Vector2(96, 96), LPSManager.Instance.GetJoyStickSize());
		Host.Click(160, 160);
		Host.Frames(1);
		string l_URL = Host.OpenedURLs.Single();
		Assert.StartsWith("http://games.example/more?", l_URL);
		// The link must carry the lps_id and country from the server, the device ID, the user
		// agent, and the 1280x720 screen size that Scene.Load uses by default.
		foreach (string l_Field in new[] { "lps_id=99", "member_id=" + Host.AndroidID, "country_id=158", "ua=standin_StandInPhone_4.0.4", "width=1280", "height=720" })
			Assert.Contains(l_Field, l_URL);

		LPSManager.Instance.CloseJoyStick();
		Host.Frames(1);
		// Once CloseJoyStick has run, no button is drawn at (150, 150); Escape then quits the
		// program.
		Assert.False(Scene.Drawn("button (150, 150"));
		Host.Key(KeyCode.Escape);
		Host.Frames(1);
		Assert.True(Host.Quitted);
	}

	[Fact]
	public void CanUseLPS_NeedsEnableAndEnoughLaunches()
	{
		Scene.LoadLPSManagers();
		LPSDataManager l_Data = LPSDataManager.Instance;
		l_Data.enable = "1";
		l_Data.openTimes = "3";
		l_Data.totalAppOpenTimes = 2;
		// With enable "1", two launches against openTimes "3" are too few and three are enough, so
		// the rule is at least openTimes. Enable "0" refuses whatever the count.
		Assert.False(l_Data.canUseLPS);
		l_Data.totalAppOpenTimes = 3;
		Assert.True(l_Data.canUseLPS);
		l_Data.enable = "0";
		Assert.False(l_Data.canUseLPS);
	}

	[Fact]
	public void OpenLPS_ShowsNothingBeforeOpenTimesLaunches()
	{
		string l_Data = Scene.NewData();
		Scene.LoadLPSManagers(l_Data);
		// The server's LPS info id, so the update keeps these values.
		LPSDataManager.Instance.LPSInfoID = "5";
		LPSDataManager.Instance.enable = "1";
		// With openTimes "5", the launch count on a new data folder is still too low, so the
		// update finishes but nothing opens.
		LPSDataManager.Instance.openTimes = "5";
		Scene.Load("Test", l_Data);
		Assert.True(Host.Until(() => !LPSManager.Instance.IsUpdating(), 20));
		Host.Seconds(0.5);
		Assert.False(LPSManager.Instance.IsOpenLPS());
		Assert.False(Scene.Drawn("banner"));
	}

	[Fact]
	public void ServerRequest_FillsTheEmptyPostFieldAnewOnEachCall()
	{
		Scene.LoadLPSManagers();
		// Each call passes an empty post field with a different stay time, so each request must be
		// built from its own value.
		LPSServerManager.Instance.ServerRequest(LPSServerManager.ServerCMD.PageViewLog_Type1, string.Empty, null, "1.5");
		LPSServerManager.Instance.ServerRequest(LPSServerManager.ServerCMD.PageViewLog_Type1, string.Empty, null, "2.5");
		Assert.True(Host.Until(() => Scene.Requests("/lps/PageViewLog_Type1").Length == 2, 5));
		string[] l_Requests = Scene.Requests("/lps/PageViewLog_Type1");
		// Single with a predicate needs exactly one matching request for each value, so neither
		// value leaked into the other request.
		Assert.Single(l_Requests, iLine => iLine.Contains("stay_time=1.5"));
		Assert.Single(l_Requests, iLine => iLine.Contains("stay_time=2.5"));
	}

	[Fact]
	public void Settings_FirstLaunchCopiesResources_LaterLaunchesReadTheSavedOnes()
	{
		string l_Data = Scene.NewData();
		Scene.LoadLPSManagers(l_Data);
		foreach (string l_File in new[] { "LPS_FileList", "Init", "ServerCommand", "ResolutionDefine", "DeviceResolution", "CrossSizeDefine" })
			Assert.True(File.Exists(Path.Combine(l_Data, "Teldatia/LPS", l_File)), l_File);
		Assert.Equal(1, LPSConfigManager.Instance.versionCode);
		Assert.Equal(new Vector2(64, 64), LPSDataManager.Instance.bastCrossSize);

		Hashtable l_Init = LPSConfigManager.Instance.GetSettings("Init");
		l_Init["version"] = "7";
		LPSConfigManager.Instance.SaveSettings("Init", l_Init);
		// Saving under an unknown setting name writes no file.
		LPSConfigManager.Instance.SaveSettings("NoSuchSetting", l_Init);
		Assert.False(File.Exists(Path.Combine(l_Data, "Teldatia/LPS/NoSuchSetting")));

		// Recreating the config manager acts as a later launch, which reads the saved Init with
		// version 7 rather than the resource copy.
		LPSConfigManager.DestroyInstance();
		LPSConfigManager.CreateInstance();
		Assert.Equal(7, LPSConfigManager.Instance.versionCode);
		Assert.Equal("http://localhost/lps/", LPSConfigManager.Instance.LPSHost);
	}

	[Fact]
	public void UpdateBannerContext_RefusesAFileNameOutsideItsFolder()
	{
		string l_Data = Scene.NewData();
		Scene.LoadLPSManagers(l_Data);
		LPSDataManager.Instance.ADID = "new";
		LPSDataManager.Instance.bannerContextHost = "http://localhost/banner/";
		// The first entry points outside the data folder, so it must be logged and skipped. The
		// second entry is still downloaded, and the finish callback still fires.
		LPSDataManager.Instance.bannerList = new ArrayList { new Hashtable { ["img_file"] = "../banner1.png" }, new Hashtable { ["img_file"] = "banner1.png" } };
		bool l_Finished = false;
		UpdateBannerContext l_Task = new UpdateBannerContext(null);
		l_Task.OnUpdateFinish = iParams => l_Finished = true;
		l_Task.Start();
		Assert.True(Host.Until(() => l_Finished, 5));
		Assert.Contains("invalid banner file name : ../banner1.png", Host.Log);
		Assert.False(File.Exists(Path.Combine(l_Data, "../banner1.png")));
		Assert.True(File.Exists(Path.Combine(l_Data, "banner1.png")));
	}

	[Fact]
	public void NetworkFailure_EndsTheUpdateWithNoBannerAndNoException()
	{
		string l_Data = Scene.NewData();
		Scene.LoadLPSManagers(l_Data);
		Hashtable l_Init = LPSConfigManager.Instance.GetSettings("Init");
		// The .invalid domain never resolves, so every content request fails.
		l_Init["contentserver"] = "http://nowhere.invalid/content/";
		LPSConfigManager.Instance.SaveSettings("Init", l_Init);

		Scene.Load("Test", l_Data);
		Assert.True(Host.Until(() => !LPSManager.Instance.IsUpdating(), 20));
		Host.Seconds(0.5);
		Assert.Contains("Warning: network error", Host.Log);
		Assert.False(LPSManager.Instance.IsOpenLPS());
		// After the failure nothing is drawn and no request reaches any /lps/ path.
		Assert.Empty(Host.Drawn);
		Assert.Empty(Scene.Requests("/lps/"));
		Assert.DoesNotContain(Host.Log, iLine => iLine.StartsWith("Exception"));
	}
}
