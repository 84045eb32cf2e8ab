/*
 * Drives the FacebookTest scene through its on-screen buttons and checks what it draws, logs and
 * raises as TeldatiaFacebookListener events. The first test is one ordered session. Login comes
 * first because the later buttons read the session, token and user data it sets up. Logout at the
 * end must clear the token, the user info and the drawn session text. The other two tests each
 * load the scene afresh: one blanks the app ID before login, and the other places an order after
 * login.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FacebookTests
{
	[Fact]
	public void TestScreen_LogsIn_FetchesAndPosts_AndLogsOut()
	{
		Scene.Load("FacebookTest");
		string l_Token = null;
		// The handler is attached before any click so that the token event raised by
		// GetAccessToken is captured and can be compared with the manager's token.
		TeldatiaFacebookListener.OnReceiveAccessToken += iToken => l_Token = iToken;
		Scene.ClickButton("Login");
		Assert.True(Scene.Drawn("isSessionValid = True"));
		// Only the first ten characters of the token are drawn, so the expected text is rebuilt
		// from the manager's own token.
		Assert.True(Scene.Drawn("FBManager token string = " + TeldatiaFacebookManager.Instance.myToken.Substring(0, 10)));
		Scene.ClickButton("GetAccessToken");
		Assert.Equal(TeldatiaFacebookManager.Instance.myToken, l_Token);

		Scene.ClickButton("Get user info");
		Assert.True(Scene.Drawn("myEmail = stand.in@example.com"));
		Assert.True(Scene.Drawn("FBManager user data ID =  100001234567890"));
		Scene.ClickButton("Get friends");
		Assert.True(Scene.Drawn("Friend1_ID = 100009876543210   Friend2_ID = 100005555555555"));
		Scene.ClickButton("Get User Picture");
		// The log line gives the requested picture size, and the 50-pixel texture width checks
		// that the downloaded image was applied to the scene's GUITexture.
		Assert.Contains("[Facebook] 50,50", Host.Log);
		Assert.Equal(50, Scenes.Facebook.GetComponent<GUITexture>().texture.width);

		Scene.ClickButton("Post Message");
		foreach (string l_Field in new[] { "message = YA~", "link = http://www.game-portal.example", "picture = http://www.game-portal.example/v2/images/r01_02_01.jpg", "name = Title", "caption = subTitle", "description = Explain", "SmallLink - Play together", "http://www.youtube.com" })
			Assert.Contains(Host.Log, iLine => iLine.StartsWith("Facebook: feed") && iLine.Contains(l_Field));
		bool? l_Posted = null;
		TeldatiaFacebookListener.OnPostImageResponse += (iOk, iError) => l_Posted = iOk;
		Scene.ClickButton("Post Image");
		Assert.True(l_Posted);
		Assert.Contains(Host.Log, iLine => iLine.StartsWith("Facebook: photo of") && iLine.EndsWith("caption 我傳圖片上去了"));
		Scene.ClickButton("InviteFriends");
		Assert.Contains(Host.Log, iLine => iLine.StartsWith("Facebook: request") && iLine.EndsWith("to 100009876543210,100005555555555"));

		Scene.ClickButton("Log out");
		Assert.True(Scene.Drawn("isSessionValid = False"));
		// Because of the ORs, every one of the three labels must be gone for this to pass.
		Assert.False(Scene.Drawn("myEmail") || Scene.Drawn("Friend1_ID") || Scene.Drawn("FBManager"));
		Assert.Equal(string.Empty, TeldatiaFacebookManager.Instance.myToken);
		Assert.Null(TeldatiaFacebookManager.Instance.userInfo);
		Scene.ClickButton("Exit");
		Assert.True(Host.Quitted);
	}

	[Fact]
	public void Login_IsRefusedForAnEmptyAppID()
	{
		Scene.Load("FacebookTest");
		string l_Error = null;
		TeldatiaFacebookListener.OnLogInFailedRespons += iError => l_Error = iError;
		// Typing empty text at (300, 55) clears the app ID field, and the extra frame lets the GUI
		// take the edit before Login is clicked.
		Host.Type(300, 55, "");
		Host.Frames(1);
		Scene.ClickButton("Login");
		Assert.NotNull(l_Error);
		Assert.False(TeldatiaFacebookManager.Instance.GetSessionValid());
		Assert.True(Scene.Drawn("isSessionValid = False"));
	}

	[Fact]
	public void BuyIt_AnswersUnpaid()
	{
		Scene.Load("FacebookTest");
		bool? l_Paid = null;
		TeldatiaFacebookListener.OnPlaceOrderResponse += (iOk, iMessage) => l_Paid = iOk;
		Scene.ClickButton("Login");
		Scene.ClickButton("Buy it");
		// Assert.False fails on a null bool?, so this also checks that the order response event
		// was raised.
		Assert.False(l_Paid);
	}
}
