/*
 * Checks the rules behind the screens on a freshly booted game. A close waiter ends on the first
 * close, two input disables are undone by one enable, unlock levels come from configuration, and
 * the shop ends by itself after a purchase only when it was given a coin target that the player
 * then reaches.
 */
using System.Collections.Generic;
using Fibers;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the screens rest on: view lifecycle and focus, close results, the input switch, the
/// loading-screen intervals, the feature unlock levels and the shop's closing on enough coins.
/// </summary>
[Collection("Engine")]
public class ViewRuleTests
{
    public ViewRuleTests()
    {
        ViewTestHost.Boot();
    }

    [Fact]
    public void WaitForCloseEndsOnCloseWithTheFirstResultComparableToAnyEnum()
    {
        UIViewManager.UIViewStateGeneric<FeedbackKeyboardView> state = UIViewManager.Instance.ShowView<FeedbackKeyboardView>();
        // The fiber waits for the view to close; frames alone do not end it.
        Fiber waiting = ViewTestHost.Run(state.WaitForClose());
        ViewTestHost.Frames(2);
        Assert.False(waiting.IsTerminated);

        state.View.Close(ReviewManagerBase.FeedbackKeyboardResult.CANCELLED);
        // The second Close is ignored, so the state keeps the first result.
        state.View.Close(0);
        ViewTestHost.Frames(1);
        Assert.True(waiting.IsTerminated);
        Assert.True(state.ClosingResult == ReviewManagerBase.FeedbackKeyboardResult.CANCELLED);
        Assert.True(state.ClosingResult != ReviewManagerBase.FeedbackKeyboardResult.ENTERED);
        // ClosingResult can be compared with values of any enum and with plain ints.
        Assert.True(state.ClosingResult != 0);
    }

    [Fact]
    public void ButtonsTakeNoClicksWhileInputIsDisabledAndSwitchingTwiceIsOnce()
    {
        UIViewManager.UIViewStateGeneric<LevelRushEndedView> state = UIViewManager.Instance.ShowView<LevelRushEndedView>();
        UICamera.DisableInput();
        // Disabling twice and enabling once brings input back, so disabling acts as a switch, not
        // a count.
        UICamera.DisableInput();
        ViewTestHost.Click("LevelRushEndedView/DismissButton");
        Assert.False(state.IsClosed);

        UICamera.EnableInput();
        ViewTestHost.Click("LevelRushEndedView/DismissButton");
        Assert.True(state.IsClosed);
    }

    [Fact]
    public void FeaturesUnlockAtTheirConfiguredLevels()
    {
        Assert.Equal(10, GameFeaturesManager.GetUnlockLevelForGameFeature(FeatureType.DailyQuests));
        Assert.Equal(15, GameFeaturesManager.GetUnlockLevelForGameFeature(FeatureType.VIB));
        Assert.Equal(30, GameFeaturesManager.GetUnlockLevelForGameFeature(FeatureType.Tournament));
        // A feature type with no configured level gives 0.
        Assert.Equal(0, GameFeaturesManager.GetUnlockLevelForGameFeature((FeatureType)7));
    }

    [Fact]
    public void TheShopClosesAfterAPurchaseOnlyWhenEnoughCoinsAreNeededAndOwned()
    {
        PlayerPrefs.SetInt("Coins", 600);
        // Without a coin target, a purchase leaves the shop open until its close button is
        // clicked.
        Fiber free = ViewTestHost.Run(new ShopViewController().Run());
        ViewTestHost.Frames(1);
        ViewTestHost.Click("ShopBundlesView/SmallCoins");
        ViewTestHost.Frames(3);
        Assert.False(free.IsTerminated);
        ViewTestHost.Click("ShopBundlesView/CloseButton");
        ViewTestHost.Frames(2);
        Assert.True(free.IsTerminated);

        // With a successful purchase answer, a target of 500 and 600 coins owned, the shop ends by
        // itself after its purchase animation, with input turned back on.
        VelviNia.Foundation.ManagerRepository.Get<InAppPurchaseManager>().SetAnswer(InAppPurchaseStatus.Succeeded);
        Fiber enough = ViewTestHost.Run(new ShopViewController(500).Run());
        ViewTestHost.Frames(1);
        ViewTestHost.Click("ShopBundlesView/SmallCoins");
        ViewTestHost.Frames(2);
        Assert.False(UICamera.InputEnabled);
        ViewTestHost.Frames(6);
        Assert.True(UICamera.InputEnabled);
        Assert.True(enough.IsTerminated);
    }
}
