/// <summary>
/// Closes when the lives overlay's life button is clicked, but only while focused; the overlay is
/// held between appearing and disappearing.
/// </summary>
public class GetMoreLifeView : UIView
{
	private LivesOverlay livesOverlay;

	private void ClosePressed(UIEvent e)
	{
		Close(0);
	}

	protected override void ViewWillAppear()
	{
		livesOverlay = ObtainOverlay<LivesOverlay>();
	}

	protected override void ViewDidDisappear()
	{
		ReleaseOverlay<LivesOverlay>();
	}

	protected override void ViewGotFocus()
	{
		livesOverlay.OnLifeButtonClicked = () =>
		{
			Close(0);
		};
	}

	protected override void ViewLostFocus()
	{
		livesOverlay.OnLifeButtonClicked = null;
	}
}
