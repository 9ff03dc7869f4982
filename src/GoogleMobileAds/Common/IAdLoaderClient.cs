using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Results arrive through the two events rather than a return value, so subscribe before
    /// calling LoadAd.
    /// </summary>
    public interface IAdLoaderClient
	{
    	// Called when an ad request failed to load.
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    	// Called when a native custom template ad is loaded.
    	event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Sends an HTTP request for an app install ad.
        void LoadAd(AdRequest request);
    }
}
