using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform-side access to a loaded custom native template ad; keys come from
    /// GetAvailableAssetNames.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Returns the template ID of the custom native template
        string GetTemplateId();

        // Returns the image asset given the assetName
        byte[] GetImageByteArray(string key);

        // Returns the list of assets that are in the custom native template ad
        List<string> GetAvailableAssetNames();

        // Returns the string asset given the assetName
        string GetText(string key);

        // Performs a click on the custom native template ad with the given assetName
        void PerformClick(string assetName);

        // Records an impression on the custom native template ad.
        void RecordImpression();
    }
}
