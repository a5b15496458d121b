/*
 * Tells the player that daily quests are locked, filling the description label with the unlock
 * level taken from configuration.
 */
using UnityEngine;

public class DailyQuestLockedView : UIView {

	[SerializeField]
	private UILabel description;


	public DailyQuestLockedView()
	{
	}

    protected override void ViewLoad(object[] parameters)
    {
		// The required level is read from the daily quest config through the configuration manager
		// each time the view loads.
		int level = VelviNia.Foundation.ManagerRepository.Get<Synetro.ConfigurationManager>().GetConfig<DailyQuestConfig>().LevelRequiredForDailyQuests;
		string message = string.Format(L.Get("Daily Quests are locked until level {0}"), level);

		description.text = message;
    }
	
	/// <summary>
	/// Closes the view without further action.
	/// </summary>
	private void Dismiss(UIEvent e)
	{
        
		this.Close(0);
	}
}
