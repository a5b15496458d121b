using Synetro;
using UnityEngine;

/// <summary>
/// The currency overlay's coin button: shows the coins owned, refreshed each frame unless paused.
/// </summary>
public class CoinButton : MonoBehaviour
{
	[SerializeField]
	private CoinPanel coinPanel;

	private bool paused;

	private int shownCoins = -1;

	public void PauseRefreshingCoins(bool pause)
	{
		paused = pause;
	}

	private void Update()
	{
		if (!paused && InventoryManager.Instance.Coins != shownCoins)
		{
			shownCoins = InventoryManager.Instance.Coins;
			coinPanel.AnimateCoins(shownCoins);
		}
	}
}
