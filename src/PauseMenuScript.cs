/*
 * Runs the pause and game-over canvas. Start finds the buttons by child name and wires them to
 * restart, menu, options and coin-multiply handlers, and it sets up the AdMob component only when
 * adsActivated is set. OnGamePaused shows the canvas only while paused. GameOver shows this run's
 * coins, offers the multiply button from 100 coins when ads are on, and may start an ad at random.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenuScript : MonoBehaviour
{
    public static Text pointsText = null;
    public Button restartButton;
    public Button menuButton;
    public Button optionsButton;
    public Button multiplyButton;
    public Button noMultiplyButton;
    public Canvas canvas;
    private GameObject optionsMenu;
    public AdMobScript admobShow;
    private GameObject multiplyPanel;
    private Text multiplyText;
    /// <summary>
    /// Static, so it must be set before Start runs for ads to be initialised.
    /// </summary>
    public static bool adsActivated;
    private Boolean waitForPurchasing = false;
    public float multiplyFactor;
    /// <summary>
    /// Chance, from 0 to 1, that GameOver starts an ad.
    /// </summary>
    public float adProbability = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        if (adsActivated)
        {
            GoogleMobileAds.Api.MobileAds.Initialize(appId);
            admobShow = (AdMobScript) gameObject.AddComponent(typeof(AdMobScript));
        }
        restartButton = transform.Find("RestartButton").GetComponent<Button>();
        menuButton = transform.Find("MenuButton").GetComponent<Button>();
        optionsButton = transform.Find("OptionsButton").GetComponent<Button>();
        optionsMenu = transform.Find("OptionsMenu").gameObject;
        restartButton.onClick.AddListener(restartClicked);
        menuButton.onClick.AddListener(menuClicked);
        optionsButton.onClick.AddListener(optionsClicked);
        canvas = GetComponent<Canvas>();
        multiplyPanel = transform.Find("MultiplyCoinsPanel").gameObject;
        // multiplyButton is first the panel's PlusButton, then it is reassigned to
        // MultiplyCoinsButton; both call multiplyingCoins, and later code uses only the second.
        multiplyButton = multiplyPanel.transform.Find("PlusButton").GetComponent<Button>();
        multiplyButton.onClick.AddListener(multiplyingCoins);
        multiplyButton = transform.Find("MultiplyCoinsButton").GetComponent<Button>();
        multiplyButton.onClick.AddListener(multiplyingCoins);
        multiplyText = multiplyButton.transform.Find("Text").GetComponent<Text>();
        // Static, so other code can reach the game-over points text without a reference to this
        // object.
        pointsText = transform.Find("GameOverCanvas").Find("PointsText").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
     
    }

    // Pausiert Spiel
    void OnGamePaused(Boolean paused)
    {
        canvas.enabled = paused;
        if (!paused)
        {
            // Leaving the pause also closes the options submenu, so it is not open on the next
            // pause.
            optionsMenu.SetActive(false);
        }
    }

    //Spiel ist beendet, zeigt Ergebnisse und Options an
    private void GameOver()
    {
        pointsText.text = "You got " + ObjectorSpawner.gameCoins + " coins!";
        // Example: 120 coins with ads on shows "x" followed by multiplyFactor on the button.
        if ((ObjectorSpawner.gameCoins >= 100) && adsActivated)
        {
            multiplyText.text = "x" + multiplyFactor;
            multiplyButton.gameObject.SetActive(true);
        }
        if (UnityEngine.Random.value <= adProbability)
        {
            // With adProbability 0.5, about half of the game overs call startAd.
            startAd();
        }
    }
    //Starte den Werbespot
    public void startAd()
    {
        if (adsActivated)
        {
            // About 35% of ads go through a new UnityAdsScript with 0 as the first purchase
            // argument; the rest use admobShow.
            if (UnityEngine.Random.value < 0.35)
            {
                UnityAdsScript unityAds = (UnityAdsScript)gameObject.AddComponent(typeof(UnityAdsScript));
                unityAds.setPurchase(0, ObjectorSpawner.gameCoins);
                unityAds.startAd(false);
            } else
            {
                admobShow.startAd();
            }
        }
    }

    private void restartClicked()
    {
        // Static fields keep their values across scene loads, so the game-over flag is reset
        // before reloading.
        Laser.gameOver = false;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void menuClicked()
    {
        Laser.gameOver = false;
        SceneManager.LoadScene("Menu");
    }

    private void optionsClicked()
    {
        optionsMenu.SetActive(!optionsMenu.activeSelf);
    }

    private void multiplyingCoins()
    {
        UnityAdsScript unityAds = (UnityAdsScript)gameObject.AddComponent(typeof(UnityAdsScript));
        // The first argument is the extra coins: factor 2 with 150 coins gives (int)(300-150) =
        // 150.
        unityAds.setPurchase((int) (multiplyFactor*ObjectorSpawner.gameCoins-ObjectorSpawner.gameCoins), ObjectorSpawner.gameCoins);
        unityAds.startAd(true);
        // Greys out and disables the button, so it works once per game over.
        multiplyButton.transform.Find("Image").GetComponent<Image>().color = new Color(0.8f,0.8f,0.8f,0.5f);
        multiplyButton.transform.Find("Text").GetComponent<Text>().color = new Color(0.8f, 0.8f, 0.8f, 0.5f);
        multiplyButton.interactable = false;
        multiplyButton.GetComponent<Animator>().SetBool("Inactive", true);
    }

    private void closeMultiplyPanel()
    {
        multiplyPanel.SetActive(false);
    }
}
