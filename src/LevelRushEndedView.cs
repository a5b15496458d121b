/*
 * Closes itself immediately through Close(0) when its Dismiss handler runs.
 */
using UnityEngine;

public class LevelRushEndedView : UIView
{
	private void Dismiss(UIEvent e)
	{
		Close(0);
	}
}
