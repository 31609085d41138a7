/*
 * Shows a Unity Ads video, regular or rewarded, and when one is watched to the end adds the reward
 * to the saved coin total. It then counts PauseMenuScript.pointsText up from the start count to
 * the new total over loadTime seconds. Callers set both amounts with setPurchase, call startAd,
 * and can poll getFinished to learn once that an ad completed.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using GoogleMobileAds;

public class UnityAdsScript : MonoBehaviour {
    public string placementId = "video";
    public string rewardedId = "rewardedVideo";
    private string gameId = "YOUR_UNITY_ADS_GAME_ID";
    private bool finished = false;
    private int purchasingForFinishing;
    /// <summary>
    /// Seconds the coin count-up lasts; time counts down from this value while the count-up runs.
    /// </summary>
    private float loadTime = 6;
    private float time;
    private int oldCoins;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update ()
    {
        // While time is positive the shown coins interpolate, e.g. startCoins 100, reward 60,
        // loadTime 6: three seconds in, time is 3 and the text shows 100 + 60*3/6 = 130.
        if(time>0)
        {
            time -= Time.unscaledDeltaTime;

            PauseMenuScript.pointsText.text = "You got " + ((int)(oldCoins + purchasingForFinishing * (loadTime - time) / loadTime)) + " coins!";
            // A countdown landing exactly on zero is moved to -1 so the else branch below still
            // runs and writes the exact total.
            if(time==0)
            {
                time = -1;
            }
            Debug.Log(time);
        }
        else if(time<0)
        {
            PauseMenuScript.pointsText.text = "You got " + (oldCoins + purchasingForFinishing) +  " coins!";
            time = 0;
        }
    }
    public void startAd(bool rewarded)
    {
        // Cleared so getFinished reports only this ad.
        finished = false;
        if (rewarded)
        {
            ShowAd(rewardedId);
        }
        else
        {
            ShowAd(placementId);
        }
    }

    private void ShowAd(string videoId)
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId, true);
        }
        ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show(videoId, options);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed - Offer a reward to the player");
                finished = true;
                int newCoins = PlayerPrefs.GetInt(MenuScript.coinsSave);
                PlayerPrefs.SetInt(MenuScript.coinsSave, newCoins + purchasingForFinishing);
                time = loadTime;
                // Reward the user for watching the ad to completion.
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped - Do NOT reward the player");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show");
                break;
        }
    }

    public bool getFinished()
    {
        // Read-and-clear: a completed ad is reported as true only once.
        bool wert = finished;
        finished = false;
        return wert;
    }
    /// <summary>
    /// reward is what a finished ad adds and startCoins the coin count the display starts from;
    /// set both before startAd.
    /// </summary>
    public void setPurchase(int reward, int startCoins)
    {
        purchasingForFinishing = reward;
        oldCoins = startCoins;
    }
}
