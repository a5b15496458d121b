using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the shop's views: shows the currency overlay while open and tells of clicks on its
/// packs (buttons on the ShopViewItems sending ShopItemClicked) and its VIP button.
/// </summary>
public abstract class ShopViewBase : UIView
{
	public event Action<ShopViewItem> ShopItemClickedHandler;

	public event Action VipButtonClickedHandler;

	public CurrencyOverlay CurrencyOverlay { get; private set; }

	protected override void ViewWillAppear()
	{
		CurrencyOverlay = ObtainOverlay<CurrencyOverlay>();
	}

	protected override void ViewDidDisappear()
	{
		ReleaseOverlay<CurrencyOverlay>();
	}

	/// <summary>
	/// Pops the bought pack up and back.
	/// </summary>
	public IEnumerator AnimatePurchase(ShopViewItem item)
	{
		yield return FiberAnimation.ScaleTransform(item.transform, Vector3.one, Vector3.one * 1.2f, null, 0.15f);
		yield return FiberAnimation.ScaleTransform(item.transform, Vector3.one * 1.2f, Vector3.one, null, 0.15f);
	}

	private void ShopItemClicked(UIEvent e)
	{
		if (ShopItemClickedHandler != null)
		{
			ShopItemClickedHandler(e.sender.GetComponent<ShopViewItem>());
		}
	}

	private void VipButtonClicked(UIEvent e)
	{
		if (VipButtonClickedHandler != null)
		{
			VipButtonClickedHandler();
		}
	}

	private void CloseClicked(UIEvent e)
	{
		Close(0);
	}
}
