/*
 * The main menu. It finds its buttons and panels, wires the play, options and upgrade buttons, and
 * adds one UpgradeScript component per upgrade, each given a text panel, a save key and a slot
 * number of the static upgradeValues array. It then loads the two highscores, inverted control,
 * coins and the rocket highlighting, animated laser and ads settings from PlayerPrefs, writes a
 * default into each key that is missing, and shows them. Toggle listeners are added last and write
 * each change back to PlayerPrefs and to static flags on Rocket, Laser and PauseMenuScript, which
 * the game scenes read.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class MenuScript : MonoBehaviour
{
    private Button playButton;
    private Button upgradePlayButton;
    public Button optionsButton;
    public Button upgradeButton;
    private int highscore;
    private int inverted;
    private int upgradeHighscore;
    private GameObject optionsMenu;
    private GameObject upgradeMenu;
    private Text highscoreShow;
    private Text upgradeHighscoreShow;
    private Toggle invertedControl;
    public Toggle highligtingRocketsToggle;
    public Toggle animatedLaserToggle;
    public Toggle adsToggle;
    public static bool highlightingRockets;
    public static bool animatedLaser;

    /// <summary>
    /// PlayerPrefs keys for the two highscores, set in the Inspector.
    /// </summary>
    public string saveHS;
    public string saveUpgradeHS;

    //VersionText
    public Text versionText;

    //Coins
    public Text coinsShow;
    /// <summary>
    /// Shared coin count, loaded at Start under the key held in coinsSave.
    /// </summary>
    public static int coins;
    public static string coinsSave = "coinsSave";

    //Upgrades

    //damage
    public Text damagePanel;

    //life
    public Text healthPanel;

    //Prevalence Shield
    public Text prevalenceShieldPanel;

    //Regeneration Shield
    public Text regenerationShieldPanel;

    //Prevalence BlackHole
    public Text prevalenceBlackHolePanel;

    //Abilities BlackHole
    public Text abilitiesBlackHolePanel;

    //Prevalence Coins
    public Text prevalenceCoinsPanel;

    //Killcoins
    public Text killcoinsPanel;

    //Shield Health
    public Text shieldHealthPanel;


    private UpgradeScript damageUpgrade;
    private UpgradeScript healthUpgrade;
    private UpgradeScript prevalenceShieldUpgrade;
    private UpgradeScript regenerationShieldUpgrade;
    private UpgradeScript prevalenceBlackHoleUpgrade;
    private UpgradeScript abilitiesBlackHoleUpgrade;
    private UpgradeScript prevalenceCoinsUpgrade;
    private UpgradeScript killcoinsUpgrade;
    private UpgradeScript shieldHealthUpgrade;

    //0 == lifesteal
    //1 == Health
    //2 == Prevalence of shielditems
    //3 == regeneration of shielditems
    //4 == Prevalence of BlackholItems
    //5 == Blackholabilitys
    //6 == Prevalence of Coins
    //7 == Multiplier of the Coins
    //8 == Shield Health
    public static float[] upgradeValues = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };

    void Start()
    {
        playButton = transform.Find("PlayButton").GetComponent<Button>();
        upgradePlayButton = transform.Find("UpgradePlay").GetComponent<Button>();
        highscoreShow = playButton.transform.Find("Highscore").GetComponent<Text>();
        upgradeHighscoreShow = upgradePlayButton.transform.Find("Highscore").GetComponent<Text>();
        optionsMenu = transform.Find("OptionsMenu").gameObject;
        // Both submenus start hidden.
        optionsMenu.SetActive(false);
        upgradeMenu = transform.Find("UpgradeMenu").gameObject;
        upgradeMenu.SetActive(false);

        versionText.text = "Version " + Application.version + " ";

         
        invertedControl = optionsMenu.transform.Find("InvertedControl").GetComponent<Toggle>();


        playButton.onClick.AddListener(PlayClicked);
        upgradePlayButton.onClick.AddListener(UpgradePlayClicked);
        optionsButton.onClick.AddListener(OptionsClicked);
        upgradeButton.onClick.AddListener(UpgradeClicked);

        // AddComponent creates a new UpgradeScript on this object each time the menu starts, and
        // the component is configured right after.
        damageUpgrade = (UpgradeScript) gameObject.AddComponent(typeof(UpgradeScript));
        // The integer before this argument matches the slot numbers listed above upgradeValues: 0
        // here, then 1, 2, 3, 8, 4, 5, 6 and 7 in the calls that follow.
        damageUpgrade.setAll(damagePanel, "Damage", 10f, 500, 10f, 1.125f, 149, "damageLvlSave", 0,this, "Damage per second against objectors and shields");
        healthUpgrade = (UpgradeScript)gameObject.AddComponent(typeof(UpgradeScript));
        healthUpgrade.setAll(healthPanel, "Health", 10f, 500, 10f, 1.125f, 149, "healthLvlSave", 1, this, "Health of both cannons together");
        prevalenceShieldUpgrade = (UpgradeScript)gameObject.AddComponent(typeof(UpgradeScript));
        prevalenceShieldUpgrade.setAll(prevalenceShieldPanel, "Prevalence", 0f, 500, 1f, 1.2f,50, "prevalenceShieldLvlSave", 2, this, "Prevalence of shielditems (prevalence of the normal objectors: 500)");
        regenerationShieldUpgrade = (UpgradeScript)gameObject.AddComponent(typeof(UpgradeScript));
        regenerationShieldUpgrade.setAllMultiplier(regenerationShieldPanel, "Regeneration", 0.5f, 10000, 1.2f, 1.32f, 30, "regenerationPerSecondShieldLvlSave", 3, this, "Regeneration per second of the cannons' shields");
        shieldHealthUpgrade = (UpgradeScript)gameObject.AddComponent(typeof(UpgradeScript));
        shieldHealthUpgrade.setAll(shieldHealthPanel, "Health", 5, 10000, 5, 1.225f, 35, "shieldHealthLvlSave", 8, this, "Health of the shields");
        prevalenceBlackHoleUpgrade = (UpgradeScript)gameObject.AddComponent(typeof(UpgradeScript));
        prevalenceBlackHoleUpgrade.setAll(prevalenceBlackHolePanel, "Prevalence", 0f, 500, 1f, 1.2f, 50, "prevalenceBlackHoleLvlSave", 4, this, "Prevalence of black-hole-items");
        abilitiesBlackHoleUpgrade = (UpgradeScript)gameObject.AddComponent(typeof(UpgradeScript));
        abilitiesBlackHoleUpgrade.setAll(abilitiesBlackHolePanel, "Ability", 0, 10000000, 1, 1, 1, "abilitiesBlackHoleLvlSave", 5, this, "At every touch of a black Rocket and a objector there is a probability of 50% that the rocket explodes and the objector gets a damage of 100");
        prevalenceCoinsUpgrade = (UpgradeScript)gameObject.AddComponent(typeof(UpgradeScript));
        prevalenceCoinsUpgrade.setAll(prevalenceCoinsPanel, "Prevalence", 0f, 500, 1, 1.18f, 50, "prevalenceCoinsLvlSave", 6, this , "Prevalence of coins");
        killcoinsUpgrade = (UpgradeScript)gameObject.AddComponent(typeof(UpgradeScript));
        killcoinsUpgrade.setAll(killcoinsPanel, "Killcoins", 1f, 500, 0.1f, 1.18f, 50, "killcoinsLvlSave", 7, this, "Multiplicator of the coins, you get for a kill or coin (also in Challengemode)");

        // Each setting follows the same pattern: read the saved value, or store a default so the
        // key exists from then on.
        if (PlayerPrefs.HasKey(saveHS))
        {
            highscore = PlayerPrefs.GetInt(saveHS);
        }
        else
        {
            highscore = 0;
            PlayerPrefs.SetInt(saveHS, highscore);
        }
        highscoreShow.text = "Highscore: " + highscore;

        if (PlayerPrefs.HasKey(saveUpgradeHS))
        {
            upgradeHighscore = PlayerPrefs.GetInt(saveUpgradeHS);
        }
        else
        {
            upgradeHighscore = 0;
            PlayerPrefs.SetInt(saveUpgradeHS, upgradeHighscore);
        }
        upgradeHighscoreShow.text = "Highscore: " + upgradeHighscore;

        if (PlayerPrefs.HasKey("inverted"))
        {
            inverted = PlayerPrefs.GetInt("inverted");
        }
        else
        {
            inverted = 0;
            PlayerPrefs.SetInt("inverted", inverted);
        }
        // inverted is stored as 1 or 0, and any value other than 1 leaves the toggle off.
        if (inverted == 1)
        {
            invertedControl.isOn = true;
        }
        else
        {
            invertedControl.isOn = false;
        }

        if (PlayerPrefs.HasKey(coinsSave))
        {
            coins = PlayerPrefs.GetInt(coinsSave);
        }
        else
        {
            coins = 0;
            PlayerPrefs.SetInt(coinsSave, coins);
        }
        coinsShow.text = "" + coins;

        if (PlayerPrefs.HasKey("highlightedRockets"))
        {
            // A stored 1 means on, and any other number means off.
            Rocket.highlighting = (PlayerPrefs.GetInt("highlightedRockets") == 1);
        }
        else
        {
            Rocket.highlighting = false;
            PlayerPrefs.SetInt("highlightedRockets", 0);
        }
        highligtingRocketsToggle.isOn = Rocket.highlighting;

        if (PlayerPrefs.HasKey("animatedLaser"))
        {
            Laser.animatedLaser = (PlayerPrefs.GetInt("animatedLaser") == 1);
        }
        else
        {
            Laser.animatedLaser = false;
            PlayerPrefs.SetInt("animatedLaser", 0);
        }
        animatedLaserToggle.isOn = Laser.animatedLaser;

        if (PlayerPrefs.HasKey("adsActivated"))
        {
            PauseMenuScript.adsActivated = (PlayerPrefs.GetInt("adsActivated") == 1);
        }
        else
        {
            PauseMenuScript.adsActivated = false;
            PlayerPrefs.SetInt("adsActivated", 0);
        }
        adsToggle.isOn = PauseMenuScript.adsActivated;

        // Listeners are attached only after the toggles were set from saved values, so setting
        // isOn above fires no handler.
        invertedControl.onValueChanged.AddListener(InvertedChanged);
        highligtingRocketsToggle.onValueChanged.AddListener(HighlightingRocketsChanged);
        animatedLaserToggle.onValueChanged.AddListener(AnimatedLaserChanged);
        adsToggle.onValueChanged.AddListener(adsActivatedChanged);

    }

    void Update()
    {
    }

    void PlayClicked()
    {
        // Scene names must match scenes included in the build.
        SceneManager.LoadScene("Game");
    }
    void UpgradePlayClicked()
    {
        SceneManager.LoadScene("UpgradeGame");
    }

    void OptionsClicked()
    {
        // Opening one submenu closes the other, so at most one is visible; clicking again closes
        // it.
        optionsMenu.SetActive(!optionsMenu.activeSelf);
        if(optionsMenu.activeSelf == true) { upgradeMenu.SetActive(false); }
        
    }

    void UpgradeClicked()
    {
        upgradeMenu.SetActive(!upgradeMenu.activeSelf);
        if (upgradeMenu.activeSelf == true) { optionsMenu.SetActive(false); }
        

    }

    void InvertedChanged(bool newInverted)
    {
        if (newInverted)
        {
            inverted = 1;
        }
        else
        {
            inverted = 0;
        }
        // Stored as an int because PlayerPrefs has no boolean type.
        PlayerPrefs.SetInt("inverted", inverted);
    }

    void HighlightingRocketsChanged(bool newBool)
    {
        // The static flag is updated now, and the saved int restores it on the next Start.
        Rocket.highlighting = newBool;
        if (newBool)
        {
            PlayerPrefs.SetInt("highlightedRockets", 1);
        }
        else
        {
            PlayerPrefs.SetInt("highlightedRockets", 0);
        }
    }

    void AnimatedLaserChanged(bool newBool)
    {
        // Laser.Start also reads this key, so the saved value decides the beam's look in each
        // game.
        Laser.animatedLaser = newBool;
        if (newBool)
        {
            PlayerPrefs.SetInt("animatedLaser", 1);
        }
        else
        {
            PlayerPrefs.SetInt("animatedLaser", 0);
        }
    }

    void adsActivatedChanged(bool newBool)
    {
        // Stores the choice both in PauseMenuScript's static flag and in PlayerPrefs as 1 or 0.
        PauseMenuScript.adsActivated = newBool;
        if (newBool)
        {
            PlayerPrefs.SetInt("adsActivated", 1);
        }
        else
        {
            PlayerPrefs.SetInt("adsActivated", 0);
        }
    }


    
}
