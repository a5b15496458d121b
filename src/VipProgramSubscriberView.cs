/// <summary>
/// The VIP program's view for a subscriber; its close button closes it with 0.
/// </summary>
public class VipProgramSubscriberView : UIView
{
	private void CloseClicked(UIEvent e)
	{
		Close(0);
	}
}
