/*
 * Tells the player how many daily quests they missed, choosing singular or plural wording from the
 * count.
 */
using UnityEngine;

public class DailyQuestInfoDaysView : UIView
{
	public UILabel message;


	public DailyQuestInfoDaysView() {
	}

    protected override void ViewLoad(object[] parameters)
    {
        // The first parameter must be a boxed int, or unboxing throws.
        int daysMissed = (int)parameters[0];
        
		// Counts of 1 or less, including 0, use the singular text, and 2 or more use the plural.
		if (daysMissed <= 1)
		{
			message.text = string.Format(L.Get("You missed {0} daily quest!"), daysMissed);
		}else{
			message.text = string.Format(L.Get("You missed {0} daily quests!"), daysMissed);
		}
    }

	private void DismissClicked(UIEvent e)
	{
        
		this.Close(0);
	}
}
