using Facebook.Unity;


public enum LoginContext : int
{
	/// <summary>
	/// Backed by int; inserting members shifts the values of later ones.
	/// </summary>
	Friends,
	Lives,		//Logged in from inbox lives gift
	Cloud,		//Logged in to save on cloud
	Compete,
	Inbox
}
