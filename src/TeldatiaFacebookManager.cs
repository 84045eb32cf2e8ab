/*
 * Wraps FacebookService: each call sends a request, turns the JSON reply into a Hashtable through
 * Decode, logs the outcome and, for most calls, raises a TeldatiaFacebookListener event.
 * InitFacebook must run first, because every call that needs the service's session fails with an
 * "error" reply until then. The token and user info are kept in the instance, and LogOut clears
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Keeps the Facebook session and token, makes the calls and raises
/// TeldatiaFacebookListener's events with what came back.
/// </summary>
public class TeldatiaFacebookManager : MonoBehaviour
{
	/// <summary>
	/// Unity's overloaded == makes a destroyed component equal null, so Instance builds a new
	/// object after this one is destroyed.
	/// </summary>
	private static TeldatiaFacebookManager m_Instance = null;

	/// <summary>
	/// Set only by InitFacebook and cleared by LogOut; GetSessionValid also needs it to be
	/// non-empty.
	/// </summary>
	private string m_Token = string.Empty;
	private FBUserInfo m_UserInfo = null;

	/// <summary>Made on first use and kept across scenes; made again once destroyed.
	/// </summary>
	public static TeldatiaFacebookManager Instance
	{
		get
		{
			if ( m_Instance == null )
			{
				GameObject l_Object = new GameObject( "TeldatiaFacebookManager" );
				m_Instance = l_Object.AddComponent<TeldatiaFacebookManager>();
				DontDestroyOnLoad( l_Object );
			}
			return m_Instance;
		}
	}

	/// <summary>string.Empty until logged in.</summary>
	public string myToken { get { return m_Token; } }

	/// <summary>null until GetUserInfo has answered.</summary>
	public FBUserInfo userInfo { get { return m_UserInfo; } }

	public static void FBLog( string iMessage )
	{
		Debug.Log( "[Facebook] " + iMessage );
	}

	#region Private methods ...
	/// <summary>The reply as a table; a refusal has its text under "error".
	/// </summary>
	private static Hashtable Decode( string iReply )
	{
		Hashtable l_Reply = MiniJSON.jsonDecode( iReply ) as Hashtable;
		// Invalid JSON or a non-object reply becomes {"error":"no reply"}, so callers can always
		// index the table and only need to test for "error".
		return l_Reply ?? new Hashtable { { "error", "no reply" } };
	}
	#endregion Private methods ...

	#region Public methods ...
	/// <summary>Logs in; a refusal raises OnLogInFailedRespons and leaves no session.
	/// </summary>
	public void InitFacebook( string iAppID, FBTool.AppPermission iPermission )
	{
		Hashtable l_Reply = Decode( FacebookService.LogIn( iAppID, FBTool.ToScope( iPermission ) ) );
		// Stored before the error check: a refused reply has no access_token, so any earlier token
		// is dropped even when this log-in fails.
		m_Token = l_Reply[ "access_token" ] as string ?? string.Empty;
		if ( l_Reply.ContainsKey( "error" ) )
		{
			FBLog( "log-in failed: " + l_Reply[ "error" ] );
			TeldatiaFacebookListener.LogInFailedRespons( (string)l_Reply[ "error" ] );
			return;
		}
		FBLog( "logged in" );
	}

	public void GetAccessToken()
	{
		// Needs both a stored token and a session the service still holds valid.
		if ( !GetSessionValid() )
		{
			FBLog( "no access token: not logged in" );
			return;
		}
		FBLog( "access token = " + m_Token );
		TeldatiaFacebookListener.ReceiveAccessToken( m_Token );
	}

	public void GetUserPicture()
	{
		byte[] l_Bytes = FacebookService.Picture();
		// The 1x1 size is only a start; LoadImage resizes the texture to the decoded image. Null
		// bytes or data that will not decode log a message and raise no event.
		Texture2D l_Picture = new Texture2D( 1, 1 );
		if ( l_Bytes == null || !l_Picture.LoadImage( l_Bytes ) )
		{
			FBLog( "user picture failed: no valid session or no image" );
			return;
		}
		FBLog( "user picture " + l_Picture.width + "x" + l_Picture.height );
		// Uses "me" as the id when GetUserInfo has not answered yet.
		TeldatiaFacebookListener.ReceiveUserPicture( m_UserInfo != null ? m_UserInfo.id : "me", l_Picture );
	}

	public void GetUserInfo()
	{
		Hashtable l_Reply = Decode( FacebookService.Graph( "me" ) );
		if ( l_Reply.ContainsKey( "error" ) )
		{
			FBLog( "user info failed: " + l_Reply[ "error" ] );
			return;
		}
		m_UserInfo = new FBUserInfo();
		// A field missing from the reply becomes null, replacing the string.Empty default.
		m_UserInfo.id = l_Reply[ "id" ] as string;
		m_UserInfo.name = l_Reply[ "name" ] as string;
		m_UserInfo.email = l_Reply[ "email" ] as string;
		FBLog( "user info " + m_UserInfo );
		TeldatiaFacebookListener.UserInfoRespons( m_UserInfo );
	}

	public void GetFriends()
	{
		Hashtable l_Reply = Decode( FacebookService.Graph( "me/friends" ) );
		if ( l_Reply.ContainsKey( "error" ) )
		{
			FBLog( "friends failed: " + l_Reply[ "error" ] );
			return;
		}
		List<FBFrindeInfo> l_Friends = new List<FBFrindeInfo>();
		// Needs "data" to be a list of objects, as in {"data":[{"id":"7","name":"Ann"}]}.
		foreach ( Hashtable _Friend in (ArrayList)l_Reply[ "data" ] )
		{
			FBFrindeInfo l_Info = new FBFrindeInfo();
			l_Info.id = _Friend[ "id" ] as string;
			l_Info.name = _Friend[ "name" ] as string;
			l_Friends.Add( l_Info );
		}
		FBLog( l_Friends.Count + " friends" );
		TeldatiaFacebookListener.FriendsRespons( l_Friends.ToArray() );
	}

	/// <summary>Sends every field of iPost; actionsName and actionslink make its one action.
	/// </summary>
	public void PostMessage( TeldatiaFacebookPost iPost )
	{
		Hashtable l_Action = new Hashtable { { "name", iPost.actionsName }, { "link", iPost.actionslink } };
		Dictionary<string, string> l_Fields = new Dictionary<string, string>();
		l_Fields[ "message" ] = iPost.message;
		l_Fields[ "link" ] = iPost.link;
		l_Fields[ "picture" ] = iPost.picture;
		l_Fields[ "name" ] = iPost.name;
		l_Fields[ "caption" ] = iPost.caption;
		l_Fields[ "description" ] = iPost.description;
		// Facebook takes actions as a JSON array, here one object, e.g.
		// [{"name":"Play","link":"…"}].
		l_Fields[ "actions" ] = MiniJSON.jsonEncode( new ArrayList { l_Action } );
		Hashtable l_Reply = Decode( FacebookService.PostFeed( l_Fields ) );
		// Only logged; no listener event is raised for a post.
		FBLog( l_Reply.ContainsKey( "error" ) ? "post message failed: " + l_Reply[ "error" ] : "message posted, id = " + l_Reply[ "id" ] );
	}

	public void PostImage( Texture2D iImage, string iMessage )
	{
		Hashtable l_Reply = Decode( FacebookService.PostPhoto( iImage.EncodeToPNG(), iMessage ) );
		string l_Error = l_Reply[ "error" ] as string;
		FBLog( l_Error != null ? "post image failed: " + l_Error : "image posted, id = " + l_Reply[ "id" ] );
		// The result is true exactly when the reply has no error text, and the message is then
		// string.Empty.
		TeldatiaFacebookListener.PostImageResponse( l_Error == null, l_Error ?? string.Empty );
	}

	public void InviteFriends( string iMessage )
	{
		Hashtable l_Reply = Decode( FacebookService.AppRequest( iMessage ) );
		// On success this counts the ids under "to", so three friends log "invited 3 friends".
		FBLog( l_Reply.ContainsKey( "error" ) ? "invite failed: " + l_Reply[ "error" ] : "invited " + ( (ArrayList)l_Reply[ "to" ] ).Count + " friends" );
	}

	/// <summary>OnPlaceOrderResponse tells whether iItemName was paid.
	/// </summary>
	public void PlaceOrder( string iItemName )
	{
		Hashtable l_Reply = Decode( FacebookService.Pay( iItemName ) );
		// true.Equals is true only for a boxed bool true, so a missing or non-bool "paid" counts
		// as unpaid.
		bool l_Paid = true.Equals( l_Reply[ "paid" ] );
		// An unpaid reply without "error" gives a null message.
		string l_Message = l_Paid ? iItemName + " paid" : (string)l_Reply[ "error" ];
		FBLog( "order " + iItemName + ": " + l_Message );
		TeldatiaFacebookListener.PlaceOrderResponse( l_Paid, l_Message );
	}

	public void LogOut()
	{
		// Local state is cleared and the event raised whatever the service does.
		FacebookService.LogOut();
		m_Token = string.Empty;
		m_UserInfo = null;
		FBLog( "logged out" );
		TeldatiaFacebookListener.LogOutRespons();
	}

	public bool GetSessionValid()
	{
		return m_Token != string.Empty && FacebookService.isSessionValid;
	}
	#endregion Public methods ...
}
