/// <summary>
/// The VIP program's offer to a player who does not subscribe; its close button closes it with 0.
/// </summary>
public class VipProgramNotSubscriberView : UIView
{
	private void CloseClicked(UIEvent e)
	{
		Close(0);
	}
}
