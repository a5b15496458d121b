/// <summary>
/// The VIP program: whether the player subscribes, as kept in PlayerPrefs under "UserIsVip".
/// </summary>
public class VipManager
{
	private static VipManager instance;

	public static VipManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new VipManager();
			}
			return instance;
		}
	}

	public bool UserIsVip()
	{
		return SynetroPlayerPrefs.GetBool("UserIsVip");
	}
}
