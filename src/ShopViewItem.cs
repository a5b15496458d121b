using UnityEngine;

/// <summary>
/// A pack's place in the shop view; a click on it buys the pack.
/// </summary>
public class ShopViewItem : MonoBehaviour
{
	[SerializeField]
	private ShopItem shopItem;

	public ShopItem ShopItem
	{
		get { return shopItem; }
	}
}
