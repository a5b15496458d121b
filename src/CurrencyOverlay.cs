/// <summary>
/// The overlay showing the player's coins.
/// </summary>
public class CurrencyOverlay : UIView
{
	public CoinButton coinButton;
}
