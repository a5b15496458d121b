/*
 * Runs the shop screen and handles its purchases. Run shows the bundles view, hooks its click
 * events and waits for the view to close. A shop item click starts Purchase on the single
 * purchaseFiber, and OnExit terminates that fiber. Purchase looks up the in-app product, plays a
 * sound and an animation if the purchase succeeds, then may close the shop once the player has
 * enough coins.
 */
using System.Collections;
using Fibers;
using VelviNia.Foundation;
using Synetro;
using UnityEngine;
using CookieCatsBlast.AbTest;

public class ShopViewController : IFiberRunnable
{
	/// <summary>
	/// Zero, the default, means the shop never closes itself after a purchase.
	/// </summary>
	private readonly int neededCoinsForPurchase;

	private ShopViewBase shopView;

	private readonly Fiber purchaseFiber = new Fiber();

	public ShopViewController(int neededCoinsForPurchase = 0)
	{
		this.neededCoinsForPurchase = neededCoinsForPurchase;
	}

	private StoreBundlesSystem StoreBundlesSystem { get { return VelviNia.Foundation.ManagerRepository.Get<StoreBundlesSystem>(); } }

	public void OnExit()
	{
		purchaseFiber.Terminate();
	}

	public IEnumerator Run()
	{
		yield return RunBundlesView();
	}

	IEnumerator RunClassicView()
	{
		var vs = UIViewManager.Instance.ShowView<ShopView>();
		shopView = vs.View;
		shopView.ShopItemClickedHandler += OnShopItemClicked;
		shopView.VipButtonClickedHandler += OnVipButtonClicked;
		yield return vs.WaitForClose();
	}

	IEnumerator RunBundlesView()
	{
		var vs = UIViewManager.Instance.ShowView<ShopBundlesView>();
		shopView = vs.View;
		(shopView as ShopBundlesView).Initialize(StoreBundlesSystem.Listener);
		shopView.ShopItemClickedHandler += OnShopItemClicked;
		shopView.VipButtonClickedHandler += OnVipButtonClicked;
		shopView.GetComponent<ShopBundlesView>().MoreOffersButtonClicked += OnMoreOffersButtonClicked;
		yield return vs.WaitForClose();
	}

    private void OnVipButtonClicked()
    {
        if ( !VipManager.Instance.UserIsVip() )
        {
            UIViewManager.Instance.ShowView<VipProgramNotSubscriberView>();
        }
        else
        {
            UIViewManager.Instance.ShowView<VipProgramSubscriberView>();   
        }
    }

	void OnMoreOffersButtonClicked()
    {
        StoreBundlesSystem.Analytics.LogMoreOffersButtonClicked();
    }
	void OnShopItemClicked(ShopViewItem shopViewItem)
	{
		purchaseFiber.Start(Purchase(shopViewItem));
	}
	
	IEnumerator Purchase(ShopViewItem shopViewItem)
	{
		// The coin counter stays paused for the whole purchase and is resumed below on both the
		// success and failure paths.
		shopView.CurrencyOverlay.coinButton.PauseRefreshingCoins(true);

		ShopItem shopItem = shopViewItem.ShopItem;
		InAppProduct product = ManagerRepository.Get<InAppPurchaseManager>().GetProductForIdentifier(shopItem.FullIAPIdentifier);

		bool success = false;

		// If no product matches the identifier, success stays false, so only the resume and the
		// coin check run.
		if ( product != null )
		{
			yield return ManagerRepository.Get<InAppPurchaseManager>().DoInAppPurchase(product, delegate(string receivedPurchaseSessionId, string receivedTransactionId, InAppPurchaseStatus resultStatus)
			{
				success = resultStatus == InAppPurchaseStatus.Succeeded;
			});
		}

		if ( success )
		{
			SingletonAsset<UISetup>.Instance.purchaseSuccessful.Play();
			
			// Input is blocked only while the purchase animation plays.
			UICamera.DisableInput();

			yield return shopView.AnimatePurchase(shopViewItem);

			UICamera.EnableInput();
		}

		shopView.CurrencyOverlay.coinButton.PauseRefreshingCoins(false);

		EvaluateCoinsReceived();
	}

	private void EvaluateCoinsReceived()
	{
		// With 500 coins needed, the view closes once Coins reaches 500 or more. With 0 needed, it
		// never closes here.
		if ( neededCoinsForPurchase > 0 && InventoryManager.Instance.Coins >= neededCoinsForPurchase )
		{
			shopView.Close(0);
		}
	}
}
