// Stand-ins for the two ad services the game uses, Unity Ads (UnityEngine.Advertisements) and
// Google Mobile Ads (GoogleMobileAds.Api). There is no ad network here: the ads are blank, shown
// at once, and what they show is printed. Written from the game's callers.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported => true;
        public static void Initialize(string gameId, bool testMode) { }

        /// <summary>The blank video plays to its end at once.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Unity Ads: video " + placementId);
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        /// <summary>The blank ad is loaded at once.</summary>
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show()
        {
            Console.WriteLine("AdMob: interstitial " + adUnitId);
            loaded = false;
        }
    }
}
