using UnityEngine;

/// <summary>
/// Keeps the items a player is given back when a play breaks off, until they are cleared.
/// </summary>
public class UserCareManager
{
    private const string SavedItemsKey = "userCare.savedItems";

    private static UserCareManager instance;

    public static UserCareManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserCareManager();
            }
            return instance;
        }
    }

    public void ClearSavedItems()
    {
        PlayerPrefs.DeleteKey(SavedItemsKey);
    }
}
