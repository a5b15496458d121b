using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a list of rewards as RewardItems in the layout beside it.
/// </summary>
public class RewardGrid : MonoBehaviour
{
	public RewardItem itemPrefab;

	private readonly List<RewardItem> items = new List<RewardItem>();

	/// <summary>
	/// Shows the rewards, with or without their amounts.
	/// </summary>
	public void Initialize(List<ItemAmount> rewards, bool showAmounts)
	{
		foreach (ItemAmount reward in rewards)
		{
			RewardItem item = Instantiate(itemPrefab, transform, false);
			item.Initialize(reward, showAmounts);
			items.Add(item);
		}
		GetComponent<UILayout>().Layout();
	}

	/// <summary>
	/// Scales the items in from nothing, then (or only) out to nothing, one after another.
	/// </summary>
	public IEnumerator Animate(bool scaleIn, bool scaleOut)
	{
		if (scaleIn)
		{
			foreach (RewardItem item in items)
			{
				yield return FiberAnimation.ScaleTransform(item.transform, Vector3.zero, Vector3.one, null, 0.25f);
			}
		}
		if (scaleOut)
		{
			foreach (RewardItem item in items)
			{
				yield return FiberAnimation.ScaleTransform(item.transform, Vector3.one, Vector3.zero, null, 0.25f);
			}
		}
	}
}
