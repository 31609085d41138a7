namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform-side implementation behind the SDK's app-wide settings; each call affects the whole
    /// app, not one ad.
    /// </summary>
    public interface IMobileAdsClient
    {
        // This method tells the Google Mobile Ads SDK that the app is ready to show ads.
        void Initialize(string appId);

        // Sets the volume level of the application. A negative value tells the SDK not
        // to change the existing application volume setting.
        void SetApplicationVolume(float volume);

        // Sets the application.muted setting to mute or unmute the application. Pass true
        // to mute all sounds from this app, including volume controlled sounds such as
        // music and video playback, as well as non-volume controlled sounds such as those
        // from sound effects.
        void SetApplicationMuted(bool muted);

        // Google Unity plugin setting method for player iOS app pause on background setting
        // for audio ads. Allowed for iOS platform only.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
