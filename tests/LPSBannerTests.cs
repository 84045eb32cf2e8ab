/*
 * Loads the LPSBanner scene, waits for its banner, then clicks its body and its cross, reopens it
 * at a new position, and resizes it. A body click must open the banner's URL and log a type-2 page
 * view while leaving the banner open. The cross closes it without opening anything and records
 * crossTime.
 */
using UnityEngine;
using Xunit;

public class LPSBannerTests
{
	[Fact]
	public void PlaneBanner_IsCentred_ItsCrossCloses_ItsBodyOpensTheURL_AndItMovesAndResizes()
	{
		Scene.Load("LPSBanner");
		Assert.True(Host.Until(() => LPSBannerScene.Banner != null, 20));
		LPSBanner l_Banner = LPSBannerScene.Banner;
		Assert.True(l_Banner.IsOpen());
		Assert.Equal(new Vector2(640, 160), l_Banner.GetBannerSize());

		// The banner spans (320, 280) to (960, 440); its cross is centred on the top-right corner.
		Host.Click(330, 430);
		Host.Frames(2);
		Assert.Equal("http://games.example/ad/101", Host.OpenedURLs[0]);
		Assert.True(Scene.WaitForRequest("/lps/PageViewLog_Type2"));
		Assert.True(l_Banner.IsOpen());
		Host.Click(975, 265);
		Host.Frames(1);
		Assert.False(l_Banner.IsOpen());
		Assert.Single(Host.OpenedURLs);
		Assert.InRange(LPSDataManager.Instance.crossTime, 0.01f, 10);

		l_Banner.OpenBanner();
		l_Banner.SetPosition(new Vector2(100, 50));
		// With the banner moved to (100, 50) and 640 wide, its top-right corner is (740, 50), so
		// (750, 40) lands on the cross.
		Host.Click(100 + 640 + 10, 50 - 10);
		Host.Frames(1);
		Assert.False(l_Banner.IsOpen());

		l_Banner.SetBannerSize(new Vector2(320, 80));
		// Setting the same size twice must leave that size in place.
		l_Banner.SetBannerSize(new Vector2(320, 80));
		Assert.Equal(new Vector2(320, 80), l_Banner.GetBannerSize());
	}
}
