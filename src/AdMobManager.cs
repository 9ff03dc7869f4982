/*
 * Shows ads through the Google Mobile Ads plugin. Start initializes the SDK. Unless the saved
 * player data has _noADs set, it also loads and shows a top banner and preloads an interstitial.
 * It then hooks the shared reward-video object's events and requests a rewarded video.
 * Interstitials come from Check_Interstitial_Pop, which OnEnable subscribes to the
 * win-popup-closed event and which counts finished levels in PlayerPrefs. Each reward show method
 * stores an item id in _itemID before showing, and the rewarded callback passes that id to
 * ItemManager.ItemUse. Closing a reward or interstitial ad immediately requests a replacement.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GoogleMobileAds.Api;
using I2.Loc;

public class AdMobManager : MonoBehaviour {

    [Header("[id]")]   
    public string android_appId;
    public string ios_appId;

    [Header("[banner]")]
    public string android_banner_id = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
    public string ios_banner_id = "YOUR_IOS_BANNER_AD_UNIT_ID";

    [Header("[interstitial]")]
    public string android_interstitial_id = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
    public string ios_interstitial_id = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";

    [Header("[reward]")]
    public string android_RewardVideo_get1_id = "YOUR_ANDROID_REWARD_AD_UNIT_ID";
    public string ios_RewardVideo_id = "YOUR_IOS_REWARD_AD_UNIT_ID";
    public string android_RewardVideo_get3_id = "YOUR_ANDROID_REWARD_AD_UNIT_ID";
    public string ios_RewardVideo_get3_id = "YOUR_IOS_REWARD_AD_UNIT_ID";

    [Header("[PopUp]")]
    public GameObject _rewardNotReadyPop;
    public GameObject _internetNotReadyPoP;

    [Header("[etc]")]
    public int _num_of_level_plyed = 10;
    public int _itemID = 1;

    /// <summary>
    /// Created only in RequestBannerAd. ShowBannerAd and HideBannerAd dereference it, so they need
    /// that request to have run first, and Start skips it when _noADs is set.
    /// </summary>
    private BannerView bannerView;
    private InterstitialAd interstitialAd;
    private RewardBasedVideoAd rewardBasedVideo;
    private RewardBasedVideoAd reward_get1;
    private RewardBasedVideoAd reward_get3;

    /// <summary>
    /// Set in Awake, so if a scene holds more than one manager, the last one to wake is the one
    /// other scripts reach.
    /// </summary>
    public static AdMobManager instance;
    private void Awake()
    {
        instance = this;
    }
    private void Start ()
    {
        // appId 등록
        // Google mobile Ad setting
        MobileAds.Initialize (android_appId);

        // The no-ads flag gates only the banner and the interstitial; the reward video below is
        // set up either way.
        if (!EVVONEX.BF_DataManager.Instance.playerData._noADs)
        {
            // Banner Ad
            RequestBannerAd();
            RequestInterstitialAd();
            ShowBannerAd();
        }

        // Reward Video
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // Request Reward Video
        RequestRewardBasedVideo_get1 ();
    }

    private void InitRewardVideo()
    {
        reward_get1 = RewardBasedVideoAd.Instance;

        reward_get1.OnAdLoaded += HandleRewardBasedVideoLoaded;
        reward_get1.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        reward_get1.OnAdOpening += HandleRewardBasedVideoOpened;
        reward_get1.OnAdStarted += HandleRewardBasedVideoStarted;
        reward_get1.OnAdRewarded += HandleRewardBasedVideoRewarded;
        reward_get1.OnAdClosed += HandleRewardBasedVideoClosed;
        reward_get1.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // Request Reward Video
        RequestRewardBasedVideo_get1();

        reward_get3 = RewardBasedVideoAd.Instance;
    }
	private void OnEnable ()
    {
		EventManager.OnCloseWinPop += Check_Interstitial_Pop;
	}

	private void OnDisable ()
    {
		EventManager.OnCloseWinPop -= Check_Interstitial_Pop;
	}

	public void RequestBannerAd()
	{
        bannerView = new BannerView (android_banner_id, AdSize.Banner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().AddExtra("max_ad_content_rating", "PG" ).Build ();
        bannerView.LoadAd (request);
	}
    public void ShowBannerAd ()
    {
        bannerView.Show ();
    }
    public void HideBannerAd ()
    {
        bannerView.Hide ();
    }

    private void Check_Interstitial_Pop()
    {
        if (EVVONEX.BF_DataManager.Instance.playerData._noADs) return;
		
        // The count persists across sessions under this key, and a stored -1 turns interstitials
        // off for good. Example with _num_of_level_plyed at 10: a stored 9 becomes 10, the ad is
        // shown and the count resets to 0, while a stored 4 becomes 5 and is saved.
        int _num_of_level_played = PlayerPrefs.GetInt ("NUMOFLEVELPLAYED_FOR_AD", 0);
        if (_num_of_level_played == -1) return;

        _num_of_level_played++;

        // The test is equality, so a count already past the threshold keeps rising and never
        // matches.
        if (_num_of_level_played == _num_of_level_plyed)
        {
            ShowInterstitialAd ();
            PlayerPrefs.SetInt("NUMOFLEVELPLAYED_FOR_AD", 0);
            PlayerPrefs.Save ();
        }
        else
        {
            PlayerPrefs.SetInt("NUMOFLEVELPLAYED_FOR_AD", _num_of_level_played);
            PlayerPrefs.Save ();
        }
    }

    private void RequestInterstitialAd ()
    {
        // Request
        interstitialAd = new InterstitialAd (android_interstitial_id);
        AdRequest request = new AdRequest.Builder().AddExtra( "max_ad_content_rating", "PG" ).Build ();
        interstitialAd.LoadAd (request);
        // The handler is attached to each newly created ad object, because the previous object is
        // destroyed before every re-request.
        interstitialAd.OnAdClosed += HandleOnInterstitialAdClosed;
    }

    public void ShowInterstitialAd ()
    {

        // 광고가 준비완료 상태인지 확인 후 광고 보기 수행
        if (interstitialAd.IsLoaded ())
        {

            interstitialAd.Show ();
        }
        else
        {
            // Request Interstitial Ad
            interstitialAd.Destroy ();
            // When the ad is not ready, nothing is shown this time. Check_Interstitial_Pop still
            // resets its counter, so the next chance comes only after another full cycle of
            // levels.
            RequestInterstitialAd ();
        }
    }

    public void HandleOnInterstitialAdClosed (object sender, EventArgs args)
    {
        // An interstitial object is used once, so each close destroys it and loads a fresh one for
        // the next threshold.
        interstitialAd.Destroy ();
        RequestInterstitialAd ();
    }

    private void RequestRewardBasedVideo_get1 ()
    {
        // Request Reward Video Ad
        AdRequest request = new AdRequest.Builder().AddExtra( "max_ad_content_rating", "PG" ).Build ();
        // Both show methods rely on this load into the shared object, which uses the get1 unit id.
        rewardBasedVideo.LoadAd (request, android_RewardVideo_get1_id);
    }

    public void ShowRewardVideo_get1 ()
    {
        // The id is set before any check, so it changes even when no ad is shown. Whichever show
        // method ran last decides what the rewarded callback grants.
        _itemID = 1;

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Dradetix_Popup.instance.Show(_internetNotReadyPoP);
            return;
        }
        // When no video is loaded, a new load starts and the not-ready popup appears; the player
        // has to tap again once it has loaded.
        if(!rewardBasedVideo.IsLoaded())
        {
            // Reward Ad 상태 검사
            RequestRewardBasedVideo_get1 ();
            
            Dradetix_Popup.instance.Show(_rewardNotReadyPop);
        }
        else
        {
            rewardBasedVideo.Show ();
        }
        
    }

    public void HandleRewardBasedVideoLoaded (object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleRewardBasedVideoOpened (object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted (object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoClosed (object sender, EventArgs args)
    {
        // Request Reward Video Ad
        RequestRewardBasedVideo_get1 ();
    }

    public void HandleRewardBasedVideoRewarded (object sender, Reward args)
    {
        // Grants the item id last stored by a show method: 1 from ShowRewardVideo_get1, 3 from
        // ShowRewardVideo_get3.
        ItemManager.ItemUse(_itemID);
    }

    public void HandleRewardBasedVideoLeftApplication (object sender, EventArgs args)
    {
    }

    public void ShowRewardVideo_get3 ()
    {
        // Same flow as ShowRewardVideo_get1, against the same loaded video; only the stored item
        // id, 3, differs.
        _itemID = 3;

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Dradetix_Popup.instance.Show(_internetNotReadyPoP);
            return;
        }
        if(!rewardBasedVideo.IsLoaded())
        {
            // Reward Ad 상태 검사
            RequestRewardBasedVideo_get1 ();
            
            Dradetix_Popup.instance.Show(_rewardNotReadyPop);
        }
        else
        {
            rewardBasedVideo.Show ();
        }
        
    }
}
