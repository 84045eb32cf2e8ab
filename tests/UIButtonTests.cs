/*
 * Checks UIBtnWWW and the action buttons by sending pointer events to scene buttons. A web link
 * opens its URL only on TAP, after a delay of more than 0.3 seconds, and not at all when the host
 * is unreachable. Copy takes the URL only in a full copy from another web link. The repeat and
 * action buttons set the UIManager's ray state.
 */
using UnityEngine;
using Xunit;

public class UIButtonTests
{
	[Fact]
	public void Weblink_OpensItsURLAfterItsDelay_OnlyWhenReachable_AndCopiesTheURLUnderSettings()
	{
		Scene.Load("UIButtons");
		Scenes.Pointer("Weblink", POINTER_INFO.INPUT_EVENT.PRESS);
		// A PRESS alone opens nothing, even after a second.
		Host.Seconds(1);
		Assert.Empty(Host.OpenedURLs);
		Scenes.Pointer("Weblink", POINTER_INFO.INPUT_EVENT.TAP);
		// At 0.3 seconds the delay has not passed yet; the URL must open within one more second.
		Host.Seconds(0.3);
		Assert.Empty(Host.OpenedURLs);
		Assert.True(Host.Until(() => Host.OpenedURLs.Count > 0, 1));
		Assert.Equal("http://games.example/", Host.OpenedURLs[0]);

		Host.Reachable = false;
		Scenes.Pointer("Weblink", POINTER_INFO.INPUT_EVENT.TAP);
		Host.Seconds(1);
		Assert.Single(Host.OpenedURLs);

		UIBtnWWW l_Copy = UIBtnWWW.Create("Copy", Vector3.zero);
		l_Copy.Copy(Scenes.Buttons["Weblink"], ControlCopyFlags.State);
		// A copy of the state alone leaves the URL unset, and copying from the Action button,
		// which is not a web link, leaves it null as well.
		Assert.Null(l_Copy.URL);
		l_Copy.Copy(Scenes.Buttons["Action"]);
		Assert.Null(l_Copy.URL);
		l_Copy.Copy(Scenes.Buttons["Weblink"]);
		Assert.Equal("http://games.example/", l_Copy.URL);
	}

	[Fact]
	public void ActionButton_SetsTheRayState()
	{
		Scene.Load("UIButtons");
		Scenes.Pointer("Repeat", POINTER_INFO.INPUT_EVENT.PRESS);
		Assert.Equal(UIButton.CONTROL_STATE.ACTIVE, Scenes.Buttons["Repeat"].controlState);
		Scenes.Pointer("Repeat", POINTER_INFO.INPUT_EVENT.NO_CHANGE);
		// While the repeat button is held, the ray stays Persistent; after release it goes back to
		// Disabled.
		Assert.Equal(UIManager.RAY_ACTIVE_STATE.Persistent, UIManager.instance.RayActive);
		Scenes.Pointer("Repeat", POINTER_INFO.INPUT_EVENT.RELEASE);
		Scenes.Pointer("Repeat", POINTER_INFO.INPUT_EVENT.NO_CHANGE);
		Assert.Equal(UIManager.RAY_ACTIVE_STATE.Disabled, UIManager.instance.RayActive);

		Scenes.Pointer("Action", POINTER_INFO.INPUT_EVENT.PRESS);
		// The action button leaves the ray Disabled on press and sets it to Momentary only on tap.
		Assert.Equal(UIManager.RAY_ACTIVE_STATE.Disabled, UIManager.instance.RayActive);
		Scenes.Pointer("Action", POINTER_INFO.INPUT_EVENT.TAP);
		Assert.Equal(UIManager.RAY_ACTIVE_STATE.Momentary, UIManager.instance.RayActive);
	}
}
