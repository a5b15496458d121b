using UnityEngine;

/// <summary>
/// The items saved for a player when a play breaks off; GameView clears them (nothing in this
/// fragment saves any).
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
