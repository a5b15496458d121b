/*
 * Drives single screens end to end. Each test boots the game, opens a view through UIViewManager,
 * steps frames, clicks buttons by their scene path and checks labels, active objects and the
 * view's closing result. Show is the shared entry: it opens the view, runs one frame and hands
 * back the state through an out parameter. Some tests set PlayerPrefs, the screen size or a cloud
 * file to steer what a view shows.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CookieCatsBlast.AbTest;
using Fibers;
using UnityEngine;
using VelviNia.AbTesting.Utilities;
using VelviNia.Foundation;
using Xunit;

/// <summary>
/// The screens shown through UIViewManager after the game's start, clicked as a
/// user does.
/// </summary>
[Collection("Engine")]
public class ViewJobTests
{
    /// <summary>
    /// xunit makes a new instance for each test, so every test starts from a freshly booted game.
    /// </summary>
    public ViewJobTests()
    {
        ViewTestHost.Boot();
    }

    /// <summary>
    /// The one frame lets the view set itself up before callers look up its objects by path; the
    /// state stays available for checks on closing.
    /// </summary>
    private static T Show<T>(out UIViewManager.UIViewStateGeneric<T> state, params object[] parameters) where T : UIView
    {
        state = UIViewManager.Instance.ShowView<T>(parameters);
        ViewTestHost.Frames(1);
        return state.View;
    }

    [Fact]
    public void DailyQuestPopupsShowTheirTextsAndCloseOnTheirButtons()
    {
        UIViewManager.UIViewStateGeneric<DailyQuestInfoDaysView> info;
        // The 3 is passed through to the view and appears in its message.
        Show(out info, 3);
        Assert.Equal("You missed 3 daily quests!", EngineLoop.Find("DailyQuestInfoDaysView/Message").GetComponent<UILabel>().text);
        ViewTestHost.Click("DailyQuestInfoDaysView/DismissButton");
        Assert.True(info.IsClosed && info.ClosingResult == 0);

        UIViewManager.UIViewStateGeneric<DailyQuestLockedView> locked;
        Show(out locked);
        Assert.Equal("Daily Quests are locked until level 8", EngineLoop.Find("DailyQuestLockedView/Description").GetComponent<UILabel>().text);
        ViewTestHost.Click("DailyQuestLockedView/DismissButton");
        Assert.True(locked.IsClosed && locked.ClosingResult == 0);

        UIViewManager.UIViewStateGeneric<DailyQuestWelcomeView> welcome;
        Show(out welcome);
        ViewTestHost.Click("DailyQuestWelcomeView/DismissButton");
        UIViewManager.UIViewStateGeneric<DailyQuestCompletedView> completed;
        Show(out completed);
        ViewTestHost.Click("DailyQuestCompletedView/CloseButton");
        Assert.True(welcome.ClosingResult == 0 && completed.ClosingResult == 0);
    }

    [Fact]
    public void LevelRushEndedClosesOnDismiss()
    {
        UIViewManager.UIViewStateGeneric<LevelRushEndedView> state;
        Show(out state);
        ViewTestHost.Click("LevelRushEndedView/DismissButton");
        Assert.True(state.IsClosed && state.ClosingResult == 0);
    }

    [Fact]
    public void TheLivesOverlaysLifeButtonClosesGetMoreLifeOnlyWhileItHasTheFocus()
    {
        UIViewManager.UIViewStateGeneric<GetMoreLifeView> below;
        Show(out below);
        // A second view opened on top takes the focus, so the overlay's life button must not close
        // the view below.
        UIViewManager.Instance.ShowView<DailyQuestWelcomeView>();
        ViewTestHost.Click("LivesOverlay/LifeButton");
        Assert.False(below.IsClosed);

        // Once the top view is dismissed, focus returns and the same click closes GetMoreLifeView
        // with 0.
        ViewTestHost.Click("DailyQuestWelcomeView/DismissButton");
        ViewTestHost.Click("LivesOverlay/LifeButton");
        Assert.True(below.IsClosed && below.ClosingResult == 0);
        // One more frame passes before the closed view and its overlay leave the scene.
        ViewTestHost.Frames(1);
        Assert.Null(EngineLoop.Find("LivesOverlay"));
        Assert.Null(EngineLoop.Find("GetMoreLifeView"));
    }

    [Fact]
    public void FeedbackKeyboardDoneSendsTheTextThenClosesEnteredAndCancelClosesCancelled()
    {
        UIViewManager.UIViewStateGeneric<FeedbackKeyboardView> state;
        Show(out state);
        string entered = null;
        state.View.MessageEntered += text => entered = text;
        // The keyboard opens empty.
        Assert.Equal("", TouchScreenKeyboard.Current.text);
        TouchScreenKeyboard.Current.text = "Nice game";
        // Closing with true counts as done: after one frame the view has raised MessageEntered
        // with the text and closed with ENTERED.
        TouchScreenKeyboard.Current.Close(true);
        ViewTestHost.Frames(1);
        Assert.Equal("Nice game", entered);
        Assert.True(state.ClosingResult == ReviewManagerBase.FeedbackKeyboardResult.ENTERED);

        Show(out state);
        // Closing with false counts as cancel and gives CANCELLED.
        TouchScreenKeyboard.Current.Close(false);
        ViewTestHost.Frames(1);
        Assert.True(state.ClosingResult == ReviewManagerBase.FeedbackKeyboardResult.CANCELLED);
    }

    [Fact]
    public void GiftShowsTheRewardsAndOneClaimAnimatesThenClosesWithOne()
    {
        ItemAmount reward = new ItemAmount();
        reward.ItemId = 2;
        reward.Amount = 5;
        UIViewManager.UIViewStateGeneric<XperiaGiftView> state;
        // The same reward passed twice yields two RewardItem children, each showing the amount
        // with an x prefix.
        Show(out state, new List<ItemAmount> { reward, reward });
        RewardItem[] items = state.View.GetComponentsInChildren<RewardItem>();
        Assert.Equal(2, items.Length);
        Assert.Equal("x5", items[0].amount.text);

        ViewTestHost.Click("XperiaGiftView/ClaimButton");
        // Claiming hides the button at once.
        Assert.False(EngineLoop.Find("XperiaGiftView/ClaimButton").activeSelf);
        ViewTestHost.Frames(2);
        // While the claim animation runs, input is off and the view stays open.
        Assert.False(UICamera.InputEnabled);
        Assert.False(state.IsClosed);
        ViewTestHost.Frames(8);
        // After eight more frames the view closes with 1, input is back on and the items have been
        // scaled down to zero.
        Assert.True(state.ClosingResult == 1);
        Assert.True(UICamera.InputEnabled);
        Assert.Equal(Vector3.zero, items[1].transform.localScale);
    }

    [Fact]
    public void LoadingScreenShowsTheNextImageByOrientationAndTimesByLevel()
    {
        UIViewManager.UIViewStateGeneric<LoadingScreenView> state;
        Show(out state);
        GameObject portrait = EngineLoop.Find("LoadingScreenView/PortraitQuad");
        GameObject landscape = EngineLoop.Find("LoadingScreenView/LandscapeQuad");
        // The default screen is portrait, so only the portrait quad is active, and both quads
        // share one texture.
        Assert.True(portrait.activeSelf && !landscape.activeSelf);
        Assert.NotNull(portrait.GetComponent<UITextureQuad>().Texture);
        Assert.Same(portrait.GetComponent<UITextureQuad>().Texture, landscape.GetComponent<UITextureQuad>().Texture);

        // After a landscape screen size, one frame switches the quads and shows the landscape
        // label.
        EngineLoop.SetScreenSize(1920, 1080);
        ViewTestHost.Frames(1);
        Assert.True(!portrait.activeSelf && landscape.activeSelf);
        Assert.True(EngineLoop.Find("LoadingScreenView/LandscapeLabel").activeSelf);
        // Display time grows with level progress: 3 seconds at 0 and 9, 4 at 10, and 5 at 1000.
        Assert.Equal(3, state.View.GetDisplaySecondsForLevelProgress(0));
        Assert.Equal(3, state.View.GetDisplaySecondsForLevelProgress(9));
        Assert.Equal(4, state.View.GetDisplaySecondsForLevelProgress(10));
        Assert.Equal(5, state.View.GetDisplaySecondsForLevelProgress(1000));
    }

    [Fact]
    public void HotStreakProgressShowsTheMovesStreakAndPlaysTheTierAndTimer()
    {
        // A streak of 3 is stored before showing; the view is expected to pick the Jug_Filling_3
        // animation, show the moves present instead of the normal one, and show +5 on tier 2.
        PlayerPrefs.SetInt("HotStreakProgress", 3);
        UIViewManager.UIViewStateGeneric<CCBHotStreakProgressView> state;
        Show(out state);
        Assert.Equal("Complete levels without losing any lives and earn extra moves!", EngineLoop.Find("CCBHotStreakProgressView/Description").GetComponent<UILabel>().text);
        Assert.Equal("Jug_Filling_3", EngineLoop.Find("CCBHotStreakProgressView/MovesPresent/Jug").GetComponent<SkeletonAnimation>().AnimationName);
        Assert.False(EngineLoop.Find("CCBHotStreakProgressView/NormalPresent").activeSelf);
        Assert.Equal("+5", EngineLoop.Find("CCBHotStreakProgressView/MovesPresent/Tier2/Moves").GetComponent<UILabel>().text);
        ViewTestHost.Frames(1);
        // The timer text is filled in on the first frame after showing.
        Assert.StartsWith("Expires in ", EngineLoop.Find("CCBHotStreakProgressView/Timer").GetComponent<UILabel>().text);
        Transform tier = EngineLoop.Find("CCBHotStreakProgressView/MovesPresent/Tier1/Moves").transform;
        // Tier 1's label starts scaled down and reaches full size within 12 more frames.
        Assert.True(tier.localScale.x < 1f);
        ViewTestHost.Frames(12);
        Assert.Equal(Vector3.one, tier.localScale);
    }

    [Fact]
    public void ShopShowsBundlesBuysUnpaidOpensVipAndLogsMoreOffers()
    {
        // A unique temp folder holds a cloud file that turns store bundles on for this test only;
        // the folder is deleted at the end.
        string folder = Path.Combine(Path.GetTempPath(), "views-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        // The hash is taken from StoreBundlesDefinition itself so that the cloud entry matches the
        // definition.
        string hash = new StoreBundlesDefinition(new MetaDataDefinitionGenerator()).GetTypeId();
        File.WriteAllText(Path.Combine(folder, "cloud.json"), "{ \"tests\": [ { \"_id\": \"b\", \"publishId\": \"p\", \"definitionVersion\": 1, \"definitionHash\": \"" + hash
            + "\", \"group\": { \"_id\": \"on\", \"control\": false, \"config\": { \"StoreBundlesEnabled\": true } } } ] }");
        // Booting again with this cloud file replaces the constructor's boot.
        ViewTestHost.Boot(Path.Combine(folder, "cloud.json"));
        PlayerPrefs.SetInt("Coins", 50);
        // The shop controller runs in its own fiber while the test steps frames.
        Fiber shop = ViewTestHost.Run(new ShopViewController(500).Run());
        ViewTestHost.Frames(2);
        Assert.True(EngineLoop.Find("ShopBundlesView/Bundles").activeSelf);
        UILabel coins = EngineLoop.Find("CurrencyOverlay/CoinButton/Coins").GetComponent<UILabel>();
        Assert.Equal("50", coins.text);

        ViewTestHost.Click("ShopBundlesView/SmallCoins");
        PlayerPrefs.SetInt("Coins", 60);
        ViewTestHost.Frames(1);
        // After a purchase the coin label keeps its old value for a frame and shows the new stored
        // value only after two more; the shop stays open.
        Assert.Equal("50", coins.text);
        ViewTestHost.Frames(2);
        Assert.Equal("60", coins.text);
        Assert.False(shop.IsTerminated);

        ViewTestHost.Click("ShopBundlesView/Bundles/MoreOffersButton");
        // FindLast with a predicate that is always true picks the latest analytics event.
        Assert.Equal("moreOffersButtonClicked", ManagerRepository.Get<AnalyticsCollector>().Events.FindLast(e => true).Name);
        ViewTestHost.Click("ShopBundlesView/VipButton");
        Assert.NotNull(EngineLoop.Find("VipProgramNotSubscriberView"));
        Directory.Delete(folder, true);
    }

    [Fact]
    public void DoodadShowsItsBubbleOnAClickWhileLockedThenUnlocksAndAnimates()
    {
        // Instantiating the prefab and running a frame lets it set itself up while the feature is
        // still locked.
        GameObject doodad = Object.Instantiate(Resources.Load<GameObject>("Map/MapPowerUpDoodad"));
        ViewTestHost.Frames(1);
        doodad.GetComponent<UIButton>().Click();
        ViewTestHost.Frames(1);
        Transform bubble = doodad.transform.Find("SpeechBubble");
        Assert.True(bubble.gameObject.activeSelf);
        // While locked, a click shows the bubble at x 160 with the level label "9" and the
        // question mark.
        Assert.Equal(160f, bubble.position.x);
        Assert.Equal("9", bubble.Find("Level").GetComponent<UILabel>().text);
        Assert.True(doodad.transform.Find("QuestionMark").gameObject.activeSelf);

        // The unlock flag is set before a second instance is made, so that instance starts
        // unlocked and without the question mark.
        PlayerPrefs.SetInt("MapUnlockedFeatureDailyQuests", 1);
        GameObject unlocked = Object.Instantiate(Resources.Load<GameObject>("Map/MapPowerUpDoodad"));
        ViewTestHost.Frames(1);
        Assert.False(unlocked.transform.Find("QuestionMark").gameObject.activeSelf);
        SkeletonAnimation character = unlocked.transform.Find("Pivot/Character").GetComponent<SkeletonAnimation>();
        // The animation is forced to idle first so the click's change of animation can be seen.
        character.AnimationState.SetAnimation(0, "idle", true);
        unlocked.GetComponent<UIButton>().Click();
        Assert.NotEqual("idle", character.AnimationName);
        ViewTestHost.Frames(40);
        // After 40 frames the first doodad's bubble has hidden itself.
        Assert.False(bubble.gameObject.activeSelf);
    }
}
