using UnityEngine;

/// <summary>
/// One reward of a RewardGrid: the item's icon and, when shown, its amount.
/// </summary>
public class RewardItem : UIElement
{
	public UISprite icon;

	public UILabel amount;

	public void Initialize(ItemAmount reward, bool showAmount)
	{
		icon.SpriteName = "item_" + reward.ItemId;
		amount.text = "x" + reward.Amount;
		amount.gameObject.SetActive(showAmount);
	}
}
