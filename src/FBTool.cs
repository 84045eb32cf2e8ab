using System;
using System.Collections.Generic;

/// <summary>Facebook helpers: the permissions an app asks for at log-in.
/// </summary>
public static class FBTool
{
	[Flags]
	public enum AppPermission
	{
		Email = 1,
		PublishStream = 2,
		// What TeldatiaFacebookManager's calls need: the e-mail, and posts, photos and requests.
		Default = Email | PublishStream
	}

	/// <summary>The Facebook scope text, e.g. "email,publish_stream".
	/// </summary>
	public static string ToScope(
		AppPermission iPermission )
	{
		List<string> l_Scope = new List<string>();
		if ( ( iPermission & AppPermission.Email ) != 0 )
			l_Scope.Add( "email" );
		if ( ( iPermission & AppPermission.PublishStream ) != 0 )
			l_Scope.Add( "publish_stream" );
		return string.Join( ",", l_Scope.ToArray() );
	}
}
