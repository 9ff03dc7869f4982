using System.Linq;
using System.Reflection;
using EVVONEX;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopAdsTests
{
    const string AdCountKey = "NUMOFLEVELPLAYED_FOR_AD";

    static PlayerData Player
    {
        get { return TestGame.Player; }
    }

    [Theory]
    [InlineData(3, 0, 6)]
    [InlineData(101, 0, 4)]
    [InlineData(101, 1, 6)]
    [InlineData(201, 0, 11)]
    public void HintItemsAddHintsAndTheLabelFollows(int item, int seed, int hints)
    {
        TestGame.NewPlayer();
        Random.InitState(seed);
        ItemManager.ItemUse(item);
        Assert.Equal(hints, Player._hintsNum);
        Assert.Equal(hints.ToString(), TestGame.Label("HintNumText"));
    }

    [Fact]
    public void LevelItemOpensTheLevelAndRefreshesItsButton()
    {
        TestGame.NewPlayer();
        TestGame.Run("click PlayBtn");
        Assert.NotNull(GameObject.Find("LevelBtn4Lock"));
        ItemManager.ItemUse(14);
        Assert.False(Player._levelInfo[3].islock);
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
        BF_DataManager.Instance.SavePlayerLocalData();
        Assert.True(BannerView.current.isShown);
        ItemManager.ItemUse(401);
        bool shown = BannerView.current.isShown;
        GameScene.AdMob.ShowBannerAd();
        Assert.False(shown);
        BF_DataManager.Instance.LoadPlayerLocalData();
        bool saved = Player._noADs;
        Player._noADs = false;
        BF_DataManager.Instance.SavePlayerLocalData();
        Assert.True(saved);
    }

    /// <summary>A start with ads removed makes no banner (the scene's own start showed one).</summary>
    [Fact]
    public void StartWithAdsRemovedShowsNoBanner()
    {
        TestGame.NewPlayer();
        Player._noADs = true;
        BannerView banner = BannerView.current;
        BannerView.current = null;
        FieldInfo[] events = typeof(RewardBasedVideoAd).GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
        object[] kept = events.Select(f => f.GetValue(RewardBasedVideoAd.Instance)).ToArray();
        typeof(AdMobManager).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(GameScene.AdMob, null);
        for (int i = 0; i < events.Length; i++)
        {
            events[i].SetValue(RewardBasedVideoAd.Instance, kept[i]);
        }
        BannerView made = BannerView.current;
        BannerView.current = banner;
        Assert.Null(made);
        Assert.True(banner.isShown);
    }

    /// <summary>The locked level's button opens its shop row's price (levels 9 and 10: the IAP fix).</summary>
    [Theory]
    [InlineData(9)]
    [InlineData(10)]
    public void LockedLevelButtonOpensShopWithPrice(int level)
    {
        TestGame.NewPlayer();
        GameScene.ShopWnd.GetComponent<P3_Shop>()._price.text = "";
        TestGame.Run("click PlayBtn", "click LevelBtn" + level);
        Assert.True(TestGame.IsOpen(GameScene.ShopWnd));
        Assert.False(TestGame.IsOpen(GameScene.StageWnd));
        Assert.Equal("$0.99", TestGame.Label("ShopPrice"));
        TestGame.Run("click ShopCloseBtn");
        Assert.False(TestGame.IsOpen(GameScene.ShopWnd));
    }

    /// <summary>The store answers unpaid; a paid purchase fails the receipt check: nothing granted.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BuyingThroughTheStoreGrantsNothing(bool paid)
    {
        TestGame.NewPlayer();
        TestGame.Run("click PlayBtn", "click LevelBtn2");
        UnityPurchasing.nextPurchasePaid = paid;
        TestGame.Run("click ShopBuyBtn");
        bool unused = UnityPurchasing.nextPurchasePaid;
        UnityPurchasing.nextPurchasePaid = false;
        Assert.False(unused);
        Assert.True(Player._levelInfo[1].islock);
        Assert.True(TestGame.IsOpen(GameScene.ShopWnd));
    }

    [Fact]
    public void BuyLevelButtonUsesItsItem()
    {
        TestGame.NewPlayer();
        TestGame.Run("click PlayBtn", "click LevelBtn2", "click ShopBuyLevelBtn");
        Assert.False(Player._levelInfo[1].islock);
        Assert.False(TestGame.IsOpen(GameScene.ShopWnd));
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
        Player._noADs = noAds;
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
        Player._hintsNum = 0;
        TestGame.Run("click HintBtn");
        Assert.True(TestGame.IsOpen(GameScene.FreeHintPop));
        int before = RewardBasedVideoAd.Instance.showCount;
        if (!online)
        {
            Application.internetReachability = NetworkReachability.NotReachable;
        }
        TestGame.Run("click " + button);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.Equal(hints, Player._hintsNum);
        Assert.Equal(online ? 1 : 0, RewardBasedVideoAd.Instance.showCount - before);
        Assert.Equal(!online, TestGame.IsOpen(GameScene.NoInternetPop));
    }
}
