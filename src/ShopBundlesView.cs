using System;
using CookieCatsBlast.AbTest;
using UnityEngine;

/// <summary>
/// The shop with store bundles, shown when the store-bundles test's metadata enables them, and a
/// more-offers button.
/// </summary>
public class ShopBundlesView : ShopViewBase
{
	public event Action MoreOffersButtonClicked;

	[SerializeField]
	private GameObject bundles;

	public void Initialize(StoreBundlesListener listener)
	{
		StoreBundlesMetaData metaData = listener.GetMetaData();
		bundles.SetActive(metaData != null && metaData.StoreBundlesEnabled);
	}

	private void MoreOffersClicked(UIEvent e)
	{
		if (MoreOffersButtonClicked != null)
		{
			MoreOffersButtonClicked();
		}
	}
}
