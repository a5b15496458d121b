/*
 * A UI view that simply closes itself from its close-click handler.
 */
using UnityEngine;

public class DailyQuestCompletedView : UIView
{

    public DailyQuestCompletedView()
    {

    }

    private void CloseClicked(UIEvent e)
    {
        this.Close(0);
    }
}
