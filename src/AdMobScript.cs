/*
 * Loads a Google Mobile Ads interstitial when the object starts. Each startAd call shows the
 * current interstitial only if it has finished loading, then requests a new one.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdMobScript : MonoBehaviour {
    private InterstitialAd interstitial;

    // Use this for initialization
    void Start () {
        RequestInterstitial();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
    public void startAd() {
        if(interstitial.IsLoaded()) {
            interstitial.Show();
        }
        // A new ad is requested even when nothing was shown, and it replaces the reference held in
        // interstitial.
        RequestInterstitial();
    }
    
    public void RequestInterstitial() {
        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
        this.interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        this.interstitial.LoadAd(request);
    }
}
