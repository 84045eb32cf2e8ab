/// <summary>The signed-in account, from Graph "me".
/// </summary>
public class FBUserInfo
{
	public string id = string.Empty;
	public string name = string.Empty;
	public string email = string.Empty;

	public override string ToString()
	{
		return "id = " + id + ", name = " + name + ", email = " + email;
	}
}

/// <summary>A friend, from Graph "me/friends".
/// </summary>
public class FBFrindeInfo
{
	public string id = string.Empty;
	public string name = string.Empty;

	public override string ToString()
	{
		return "friend id = " + id + ", name = " + name;
	}
}

/// <summary>A feed post; every field is sent, actionsName and actionslink as its one action.
/// </summary>
public class TeldatiaFacebookPost
{
	public string message = string.Empty;
	public string link = string.Empty;
	public string picture = string.Empty;
	public string name = string.Empty;
	public string caption = string.Empty;
	public string description = string.Empty;
	public string actionsName = string.Empty;
	public string actionslink = string.Empty;
}
