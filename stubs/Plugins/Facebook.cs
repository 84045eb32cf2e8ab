// Stand-in of the Facebook SDK and Graph API: one signed-in account read from FacebookAccount.json
// and FacebookPicture.png beside the program; replies are JSON text, given at once, with "error"
// when refused.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class FacebookService
{
	/// <summary>Test only: makes Pay answer paid. The game never sets it.</summary>
	public static bool PaymentCompletes;

	public static string accessToken { get; private set; } = string.Empty;
	public static bool isSessionValid { get { return accessToken.Length > 0; } }

	private static string Reply(string iKey, object iValue) { return MiniJSON.jsonEncode(new Hashtable { { iKey, iValue } }); }

	private static Hashtable Account
	{
		get { return (Hashtable)MiniJSON.jsonDecode(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "FacebookAccount.json"))); }
	}

	/// <summary>{"access_token"} or {"error"}; iPermissions is the comma-separated scope.</summary>
	public static string LogIn(string iAppId, string iPermissions)
	{
		accessToken = string.Empty;
		if (string.IsNullOrEmpty(iAppId))
			return Reply("error", "log-in refused: no app id");
		accessToken = Guid.NewGuid().ToString("N");
		Debug.Log("Facebook: logged in to app " + iAppId + " with " + iPermissions);
		return Reply("access_token", accessToken);
	}

	public static void LogOut()
	{
		accessToken = string.Empty;
		Debug.Log("Facebook: logged out");
	}

	/// <summary>"me" gives {"id","name","email"}, "me/friends" gives {"data":[{"id","name"}]}.</summary>
	public static string Graph(string iPath)
	{
		if (!isSessionValid)
			return Reply("error", "no valid session");
		Hashtable l_Account = Account;
		if (iPath == "me/friends")
			return Reply("data", l_Account["friends"]);
		l_Account.Remove("friends");
		if (iPath == "me")
			return MiniJSON.jsonEncode(l_Account);
		return Reply("error", "unknown path " + iPath);
	}

	/// <summary>The account's picture as PNG bytes; null without a valid session.</summary>
	public static byte[] Picture()
	{
		return isSessionValid ? File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "FacebookPicture.png")) : null;
	}

	public static string PostFeed(IDictionary<string, string> iFields)
	{
		if (!isSessionValid)
			return Reply("error", "no valid session");
		foreach (KeyValuePair<string, string> l_Field in iFields)
			Debug.Log("Facebook: feed " + l_Field.Key + " = " + l_Field.Value);
		return Reply("id", Guid.NewGuid().ToString("N"));
	}

	public static string PostPhoto(byte[] iPng, string iCaption)
	{
		if (!isSessionValid)
			return Reply("error", "no valid session");
		Debug.Log("Facebook: photo of " + iPng.Length + " bytes, caption " + iCaption);
		return Reply("id", Guid.NewGuid().ToString("N"));
	}

	/// <summary>Sends iMessage to every friend: {"request","to":[ids]}.</summary>
	public static string AppRequest(string iMessage)
	{
		if (!isSessionValid)
			return Reply("error", "no valid session");
		ArrayList l_To = new ArrayList();
		foreach (Hashtable l_Friend in (ArrayList)Account["friends"])
			l_To.Add(l_Friend["id"]);
		Debug.Log("Facebook: request \"" + iMessage + "\" to " + string.Join(",", l_To.ToArray()));
		return MiniJSON.jsonEncode(new Hashtable { { "request", Guid.NewGuid().ToString("N") }, { "to", l_To } });
	}

	/// <summary>{"paid":true} only when a test set PaymentCompletes, else {"paid":false,"error"}.</summary>
	public static string Pay(string iItemName)
	{
		if (!isSessionValid)
			return Reply("error", "no valid session");
		Debug.Log("Facebook: order " + iItemName);
		return PaymentCompletes ? Reply("paid", true)
			: MiniJSON.jsonEncode(new Hashtable { { "paid", false }, { "error", "payment not completed" } });
	}
}
