using System;

/// <summary>
/// The overlay showing the lives, with a life button that calls OnLifeButtonClicked when set.
/// </summary>
public class LivesOverlay : UIView
{
	public Action OnLifeButtonClicked;

	private void LifeButtonClicked(UIEvent e)
	{
		if (OnLifeButtonClicked != null)
		{
			OnLifeButtonClicked();
		}
	}
}
