/*
 * Lets game code hear what Facebook answered without holding TeldatiaFacebookManager. The manager
 * calls the internal raise methods once a call has been decoded, and subscribers get the result
 * through the static events. Because the events are static, a subscriber stays referenced until it
 * unsubscribes.
 */
using UnityEngine;

/// <summary>The events TeldatiaFacebookManager raises with what Facebook answered.
/// </summary>
public static class TeldatiaFacebookListener
{
	public delegate void AccessTokenHandler( string iAccessToken );
	public delegate void UserPictureHandler( string iID, Texture2D iPicture );
	public delegate void UserInfoHandler( FBUserInfo iInfo );
	public delegate void FriendsHandler( FBFrindeInfo[] iInfos );
	/// <summary>
	/// Shared by the order and image events: iResult is true on success, and iMessage carries the
	/// paid text or the error.
	/// </summary>
	public delegate void ResultHandler( bool iResult, string iMessage );
	public delegate void ErrorHandler( string iError );
	public delegate void EventHandler();

	public static event AccessTokenHandler OnReceiveAccessToken;
	public static event UserPictureHandler OnReceiveUserPicture;
	public static event UserInfoHandler OnUserInfoRespons;
	public static event FriendsHandler OnFriendsRespons;
	public static event ResultHandler OnPlaceOrderResponse;
	public static event ResultHandler OnPostImageResponse;
	/// <summary>
	/// Gets the error text of a refused log-in.
	/// </summary>
	public static event ErrorHandler OnLogInFailedRespons;
	public static event EventHandler OnLogOutRespons;

	#region Internal methods ...
	/// <summary>
	/// The null test turns a raise with no subscribers into nothing. Otherwise every handler runs
	/// at once, on the caller's thread, in the order it subscribed.
	/// </summary>
	internal static void ReceiveAccessToken( string iAccessToken ) { if ( OnReceiveAccessToken != null ) OnReceiveAccessToken( iAccessToken ); }
	internal static void ReceiveUserPicture( string iID, Texture2D iPicture ) { if ( OnReceiveUserPicture != null ) OnReceiveUserPicture( iID, iPicture ); }
	internal static void UserInfoRespons( FBUserInfo iInfo ) { if ( OnUserInfoRespons != null ) OnUserInfoRespons( iInfo ); }
	internal static void FriendsRespons( FBFrindeInfo[] iInfos ) { if ( OnFriendsRespons != null ) OnFriendsRespons( iInfos ); }
	internal static void PlaceOrderResponse( bool iResult, string iMessage ) { if ( OnPlaceOrderResponse != null ) OnPlaceOrderResponse( iResult, iMessage ); }
	/// <summary>
	/// TeldatiaFacebookManager passes string.Empty here when the image was posted.
	/// </summary>
	internal static void PostImageResponse( bool iResult, string iError ) { if ( OnPostImageResponse != null ) OnPostImageResponse( iResult, iError ); }
	internal static void LogInFailedRespons( string iError ) { if ( OnLogInFailedRespons != null ) OnLogInFailedRespons( iError ); }
	internal static void LogOutRespons() { if ( OnLogOutRespons != null ) OnLogOutRespons(); }
	#endregion Internal methods ...
}
