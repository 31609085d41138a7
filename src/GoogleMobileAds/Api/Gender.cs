namespace GoogleMobileAds.Api
{
    // Gender of the user used for ad targeting.
    public enum Gender
    {
        /// <summary>
        /// Unknown is first, so an unset Gender field defaults to it.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
