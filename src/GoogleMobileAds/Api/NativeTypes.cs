using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    // A type of native ad.
    public enum NativeAdType
    {
        // Indicates the ad is a custom template native ad.
        CustomTemplate,
    }

	/// <summary>
	/// The values are implicit: Unknown is 0, Male is 1 and Female is 2.
	/// </summary>
	public enum Gender
	{
		Unknown,
		Male,
		Female,
	}
}
