/*
 * A daily quest welcome view whose only behaviour is closing on dismiss.
 */
using UnityEngine;

public class DailyQuestWelcomeView : UIView {

	public DailyQuestWelcomeView()
	{
	}

    private void DismissClicked(UIEvent e)
    {
        
        this.Close(0);
    }
}
