/*
 * Fills tournament reward UI: one entry shows an item's icon and amount, another shows a prize
 * tier's rank range and its reward grid.
 */
using UnityEngine;

public class TournamentReward : MonoBehaviour 
{
	public UILabel amount;
	public UISprite icon;

	public void Init(ItemAmount itemAmount)
	{
		// Amounts of 1 or less show no label; an amount of 3 shows "x3".
		amount.text = itemAmount.Amount > 1 ? "x" + itemAmount.Amount : string.Empty;

		var metaData = Synetro.InventoryManager.Instance.GetMetaData((InventoryItem)itemAmount.ItemId);
		icon.SpriteName = metaData.IconSpriteName;
	}
}

public class TournamentRewardItem : MonoBehaviour 
{
	public UILabel positionNumber;
	public RewardGrid rewardGrid;
	public TournamentReward tournamentRewardPrefab;

	public void Init(TournamentPrizeConfig prizeTier)
	{
		string text = prizeTier.RankTo.ToString();
		// A single-rank tier shows just that rank, such as "3"; a range shows both ends, such as
		// "1-10".
		if(prizeTier.RankTo != prizeTier.RankFrom)
			text = prizeTier.RankFrom.ToString() + "-" + prizeTier.RankTo.ToString();		
				
		positionNumber.text = text;

		rewardGrid.Clear();
		rewardGrid.Initialize(prizeTier.Rewards, false);
	}
}
