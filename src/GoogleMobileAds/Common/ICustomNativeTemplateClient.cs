using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Exposes controls for handling a custom native template ad.
    public interface ICustomNativeTemplateClient
    {
		string GetTemplateId();

        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Names in this list are the keys that GetImageByteArray, GetText and PerformClick accept.
        /// </summary>
        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
