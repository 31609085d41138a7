namespace GoogleMobileAds.Api
{
    // This enum defines the types of native ads. Every native ad loader will have a single ad type
    // associated with it depending on which type of native formats were requested.
    public enum NativeAdType
    {
        /** \brief Native ad.
           *
           * Represents a template based native ad.
           */
        CustomTemplate
    }
}
