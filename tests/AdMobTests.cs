using UnityEngine;
using Xunit;

public class AdMobTests
{
	[Fact]
	public void TestScreen_OpensTheChosenTypeAtEachAlignment_RotatesAndCloses()
	{
		Scene.Load("TeldatiaADTest");
		Assert.True(Scene.Drawn("label (200, 400, 100, 50) Pad_468x60"));
		Scene.ClickButton("Pad_728x90");
		Scene.ClickButton("Open BottomLeft");
		Assert.Equal("Leaderboard at BottomLeft", AdMobAndroid.shownBanner);
		Scene.ClickButton("Smart Banner");
		Scene.ClickButton("Open Centered");
		Assert.Equal("SmartBanner at Centered", AdMobAndroid.shownBanner);
		Scene.ClickButton("Open Topight");
		Assert.Equal("SmartBanner at TopRight", AdMobAndroid.shownBanner);
		Scene.ClickButton("Close");
		Assert.Null(AdMobAndroid.shownBanner);
		Scene.ClickButton("Exit");
		Assert.True(Host.Quitted);
	}

	[Fact]
	public void Rotation_RecreatesOnlyAShownBanner()
	{
		Scene.Load("TeldatiaADTest");
		// Rotating before any banner is opened must leave none shown. After a banner is opened and
		// the type is switched to Pad_320x250, a rotation must show the new type at the kept
		// alignment.
		Scene.ClickButton("LandscapeLeft");
		Assert.Null(AdMobAndroid.shownBanner);
		Scene.ClickButton("Open BottomCenter");
		Scene.ClickButton("Pad_320x250");
		Scene.ClickButton("LandscapeRight");
		Assert.Equal("MediumRectangle at BottomCenter", AdMobAndroid.shownBanner);
	}

	[Fact]
	public void BannerType_FollowsTheScreenSize()
	{
		Scene.Load("TeldatiaADTest", null, 800, 480);
		Assert.Equal(TeldatiaBannerType.Phone_320x50, TeldatiaAdMob.Instance.BannerType);
		Scene.Load("TeldatiaADTest", null, 720, 1280);
		Assert.Equal(TeldatiaBannerType.Pad_468x60, TeldatiaAdMob.Instance.BannerType);
	}

	[Fact]
	public void GetBannerSize_GivesEachTypesSize()
	{
		Scene.Load("TeldatiaADTest");
		TeldatiaAdMob l_AdMob = TeldatiaAdMob.Instance;
		Assert.Equal(new Vector2(320, 50), l_AdMob.GetBannerSize(TeldatiaBannerType.Default));
		Assert.Equal(new Vector2(320, 50), l_AdMob.GetBannerSize(TeldatiaBannerType.Phone_320x50));
		Assert.Equal(new Vector2(468, 60), l_AdMob.GetBannerSize(TeldatiaBannerType.Pad_468x60));
		Assert.Equal(new Vector2(728, 90), l_AdMob.GetBannerSize(TeldatiaBannerType.Pad_728x90));
		Assert.Equal(new Vector2(320, 250), l_AdMob.GetBannerSize(TeldatiaBannerType.Pad_320x250));
		// A smart banner is expected to report zero, unlike the fixed types, whose size matches
		// their name.
		Assert.Equal(Vector2.zero, l_AdMob.GetBannerSize(TeldatiaBannerType.SmartBanner));
	}
}
