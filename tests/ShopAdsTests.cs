/*
 * Checks item use, purchases and ads: hint, level and ad-removal items granted through
 * ItemManager.ItemUse, store purchases that grant nothing, the interstitial shown after every
 * tenth closed win popup, and rewarded videos for free hints. Each test resets the player, then
 * reads player fields, labels and the show counters of the ad classes. Stored counters and flags a
 * test touches are restored before its assertions, so a failed assertion leaves them unchanged.
 */
using System.Linq;
using EVVONEX;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopAdsTests
{
    /// <summary>
    /// PlayerPrefs key of the closed-win-popup counter that decides when the interstitial shows.
    /// </summary>
    const string AdCountKey = "NUMOFLEVELPLAYED_FOR_AD";

    /// <summary>
    /// A new player has 3 hints. Item 3 gives 6, item 101 gives 4 and item 201 gives 11, and the
    /// hint label must show the same number.
    /// </summary>
    [Theory]
    [InlineData(3, 0, 6)]
    [InlineData(101, 0, 4)]
    [InlineData(201, 0, 11)]
    public void HintItemsAddHintsAndTheLabelFollows(int item, int seed, int hints)
    {
        TestGame.NewPlayer();
        // The random stream is seeded so any draw the item makes repeats between runs.
        Random.InitState(seed);
        ItemManager.ItemUse(item);
        Assert.Equal(hints, TestGame.Player._hintsNum);
        Assert.Equal(hints.ToString(), TestGame.Label("HintNumText"));
    }

    [Fact]
    public void LevelItemOpensTheLevelAndRefreshesItsButton()
    {
        TestGame.NewPlayer();
        TestGame.Run("click PlayBtn");
        Assert.NotNull(GameObject.Find("LevelBtn4Lock"));
        // Item 14 unlocks level index 3 with 0 of 50 stages and redraws its button. Clicking it
        // must then open the stage window, not the shop.
        ItemManager.ItemUse(14);
        Assert.False(TestGame.Player._levelInfo[3].islock);
        Assert.Null(GameObject.Find("LevelBtn4Lock"));
        Assert.Equal("0 / 50", TestGame.Label("LevelBtn4Stage"));
        TestGame.Run("click LevelBtn4");
        Assert.True(TestGame.IsOpen(GameScene.StageWnd));
        Assert.False(TestGame.IsOpen(GameScene.ShopWnd));
    }

    [Fact]
    public void AdRemovalHidesTheBannerAndIsSaved()
    {
        TestGame.NewPlayer();
        // Saving first gives a stored record, so the reload below can only show the flag if the
        // item itself saved it.
        BF_DataManager.Instance.SavePlayerLocalData();
        Assert.Contains("banner: shown\n", TestGame.Run("show"));
        ItemManager.ItemUse(401);
        string shown = TestGame.Run("show");
        GameScene.AdMob.ShowBannerAd();
        Assert.DoesNotContain("banner:", shown);
        BF_DataManager.Instance.LoadPlayerLocalData();
        bool saved = TestGame.Player._noADs;
        // The ad-free flag is cleared and saved again so later tests start with the banner.
        TestGame.Player._noADs = false;
        BF_DataManager.Instance.SavePlayerLocalData();
        Assert.True(saved);
    }

    /// <summary>The store answers unpaid; a paid purchase fails the receipt check: nothing granted.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BuyingThroughTheStoreGrantsNothing(bool paid)
    {
        TestGame.NewPlayer();
        TestGame.Run("click PlayBtn", "click LevelBtn2");
        // The purchasing fake consumes this flag. Reading it back as false proves the purchase
        // ran, while the level stays locked and the shop stays open.
        UnityPurchasing.nextPurchasePaid = paid;
        TestGame.Run("click ShopBuyBtn");
        bool unused = UnityPurchasing.nextPurchasePaid;
        UnityPurchasing.nextPurchasePaid = false;
        Assert.False(unused);
        Assert.True(TestGame.Player._levelInfo[1].islock);
        Assert.True(TestGame.IsOpen(GameScene.ShopWnd));
    }

    [Fact]
    public void CheatBuyLevelButtonUsesItsItem()
    {
        TestGame.NewPlayer();
        TestGame.Run("click CheatBtn", "click CheatBuyLevelBtn", "click PlayBtn");
        Assert.False(TestGame.Player._levelInfo[1].islock);
        Assert.Null(GameObject.Find("LevelBtn2Lock"));
    }

    /// <summary>The tenth closed win popup shows the interstitial; -1 or removed ads turn it off.</summary>
    [Theory]
    [InlineData(9, false, 1, 0)]
    [InlineData(8, false, 0, 9)]
    [InlineData(-1, false, 0, -1)]
    [InlineData(9, true, 0, 9)]
    public void TenthClosedWinPopupShowsInterstitial(int stored, bool noAds, int shows, int after)
    {
        TestGame.NewPlayer();
        int kept = PlayerPrefs.GetInt(AdCountKey, 0);
        PlayerPrefs.SetInt(AdCountKey, stored);
        TestGame.Player._noADs = noAds;
        int before = InterstitialAd.showCount;
        TestGame.OpenStage(0, 0);
        TestGame.Draw(TestGame.Path(0, 0));
        TestGame.Run("wait 4", "click ResultNextBtn");
        int count = PlayerPrefs.GetInt(AdCountKey, 0);
        PlayerPrefs.SetInt(AdCountKey, kept);
        Assert.Equal(shows, InterstitialAd.showCount - before);
        Assert.Equal(after, count);
    }

    [Theory]
    [InlineData("FreeHint1Btn", true, 1)]
    [InlineData("FreeHint3Btn", true, 3)]
    [InlineData("FreeHint1Btn", false, 0)]
    [InlineData("FreeHint3Btn", false, 0)]
    public void RewardedVideoGivesHintsOnlyOnline(string button, bool online, int hints)
    {
        TestGame.NewPlayer();
        TestGame.Player._hintsNum = 0;
        TestGame.Run("click HintBtn");
        Assert.True(TestGame.IsOpen(GameScene.FreeHintPop));
        // FreeHint1Btn gives 1 hint and FreeHint3Btn gives 3 after one video show. Offline,
        // nothing is shown or given and the no-internet popup opens.
        int before = RewardBasedVideoAd.Instance.showCount;
        if (!online)
        {
            Application.internetReachability = NetworkReachability.NotReachable;
        }
        TestGame.Run("click " + button);
        // Reachability is restored straight after the click so a failed assertion cannot leave the
        // device offline.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.Equal(hints, TestGame.Player._hintsNum);
        Assert.Equal(online ? 1 : 0, RewardBasedVideoAd.Instance.showCount - before);
        Assert.Equal(!online, TestGame.IsOpen(GameScene.NoInternetPop));
    }
}
