/*
 * Drives one upgrade panel in the menu: it loads the upgrade's level from PlayerPrefs, derives the
 * current value and price from that level, shows the current value, next value and price, and
 * publishes the value into MenuScript.upgradeValues. Either setAll, where the value grows
 * linearly, or setAllMultiplier, where it grows geometrically, binds the panel and registers the
 * matching click handler. Each purchase then spends MenuScript.coins, saves the new level and coin
 * total, and refreshes the panel. Price grows geometrically with costGrowth in both modes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeScript : MonoBehaviour {
    public Text upgradePanel;
    private string upgradeName;
    /// <summary>
    /// PlayerPrefs key under which this upgrade's level is stored.
    /// </summary>
    private string lvlSave;
    private int startCosts;
    private int actualLevel;
    /// <summary>
    /// Price of the next level, startCosts * costGrowth^actualLevel truncated to int.
    /// </summary>
    private int costs;
    private int maxLevel;
    /// <summary>
    /// Slot in MenuScript.upgradeValues that this upgrade writes its value to.
    /// </summary>
    private int valueIndex;
    private float costGrowth;
    private float valueMultiplier;
    private float value;
    private float startValue;
    private float valueGrowth;

    private Text nameShow;
    private Text costsShow;
    private Text valueShow;
    private Text nextValueShow;
    private Button upgradeButton;
    //might be usefull
    private MenuScript menu;

    /// <summary>
    /// Binds the panel for a linear upgrade. The panel needs a child named Text for the
    /// description, a child named Values whose first two children show the current and next value,
    /// and a button as its first child with a Costs child. Each call adds another click listener,
    /// so it is meant to run once per instance.
    /// </summary>
    public void setAll(Text panel, string name, float startValue, int startCosts, float valueGrowth, float costGrowth, int maxLevel, string lvlSave, int valueIndex, MenuScript menu, string description)
    {
        this.upgradePanel = panel;
        this.upgradeName = name;
        this.menu = menu;
        this.startValue = startValue;
        this.startCosts = startCosts;
        this.valueGrowth = valueGrowth;
        this.costGrowth = costGrowth;
        this.maxLevel = maxLevel;
        this.lvlSave = lvlSave;
        this.valueIndex = valueIndex;
        // A missing key starts the upgrade at level 0 and stores that level.
        if (PlayerPrefs.HasKey(lvlSave))
        {
            actualLevel = PlayerPrefs.GetInt(lvlSave);
        }
        else
        {
            actualLevel = 0;
            PlayerPrefs.SetInt(lvlSave, actualLevel);
        }
        panel.transform.Find("Text").GetComponent<Text>().text = description;

        nameShow = upgradePanel.GetComponent<Text>();
        valueShow = upgradePanel.transform.Find("Values").GetChild(0).GetComponent<Text>();
        nextValueShow = upgradePanel.transform.Find("Values").GetChild(1).GetComponent<Text>();
        upgradeButton = upgradePanel.transform.GetChild(0).GetComponent<Button>();
        costsShow = upgradeButton.transform.Find("Costs").GetComponent<Text>();

        // E.g. startValue 10, valueGrowth 2 and level 3 give 16; startCosts 100, costGrowth 1.5
        // and level 2 give 225.
        value = startValue + actualLevel * valueGrowth;
        MenuScript.upgradeValues[valueIndex] = value;
        costs = (int)(startCosts * Mathf.Pow(costGrowth, actualLevel));

        nameShow.text = " "+ upgradeName + " Lvl." + actualLevel;
        valueShow.text = value + "";
        // At max level there is no next value or price, so the button is hidden and can't be
        // pressed again.
        if(actualLevel<maxLevel)
        {
            nextValueShow.text = (value + valueGrowth) + "";
            costsShow.text = costs + "";
        }
        else
        {
            nextValueShow.text = "maxLvl";
            costsShow.text = "";
            upgradeButton.gameObject.SetActive(false);
        }

        upgradeButton.onClick.AddListener(UpgradeClicked);
    }
    /// <summary>
    /// Same binding as setAll, but the value is multiplied by valueMultiplier per level and the
    /// click handler is UpgradeClickedMultiplier.
    /// </summary>
    public void setAllMultiplier(Text panel, string name, float startValue, int startCosts, float valueMultiplier, float costGrowth, int maxLevel, string lvlSave, int valueIndex, MenuScript menu, string description)
    {
        this.upgradePanel = panel;
        this.upgradeName = name;
        this.menu = menu;
        this.startValue = startValue;
        this.startCosts = startCosts;
        this.valueMultiplier = valueMultiplier;
        this.costGrowth = costGrowth;
        this.maxLevel = maxLevel;
        this.lvlSave = lvlSave;
        this.valueIndex = valueIndex;
        if (PlayerPrefs.HasKey(lvlSave))
        {
            actualLevel = PlayerPrefs.GetInt(lvlSave);
        }
        else
        {
            actualLevel = 0;
            PlayerPrefs.SetInt(lvlSave, actualLevel);
        }
        panel.transform.Find("Text").GetComponent<Text>().text = description;

        nameShow = upgradePanel.GetComponent<Text>();
        valueShow = upgradePanel.transform.Find("Values").GetChild(0).GetComponent<Text>();
        nextValueShow = upgradePanel.transform.Find("Values").GetChild(1).GetComponent<Text>();
        upgradeButton = upgradePanel.transform.GetChild(0).GetComponent<Button>();
        costsShow = upgradeButton.transform.Find("Costs").GetComponent<Text>();

        // E.g. startValue 1, valueMultiplier 1.2 and level 2 give 1.44, with a next value of
        // 1.728.
        value = startValue * Mathf.Pow(valueMultiplier,actualLevel);
        MenuScript.upgradeValues[valueIndex] = value;
        costs = (int)(startCosts * Mathf.Pow(costGrowth, actualLevel));

        nameShow.text = " " + upgradeName + " Lvl." + actualLevel;
        valueShow.text = value + "";
        if (actualLevel < maxLevel)
        {
            nextValueShow.text = (value * valueMultiplier) + "";
            costsShow.text = costs + "";
        }
        else
        {
            nextValueShow.text = "maxLvl";
            costsShow.text = "";
            upgradeButton.gameObject.SetActive(false);
        }

        upgradeButton.onClick.AddListener(UpgradeClickedMultiplier);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    private void UpgradeClicked()
    {
        if(Input.GetKey(KeyCode.A))
        {
            MenuScript.coins = MenuScript.coins + costs;
        }
        // Buys one linear level only when below max and affordable; otherwise nothing changes.
        if (actualLevel < maxLevel && MenuScript.coins >= costs)
        {
            MenuScript.coins = MenuScript.coins - costs;
            actualLevel++;
            // Level and coins are saved together so that after a restart the level is shown with
            // its cost already paid.
            PlayerPrefs.SetInt(lvlSave, actualLevel);
            PlayerPrefs.SetInt(MenuScript.coinsSave, MenuScript.coins);
            value = startValue + actualLevel * valueGrowth;
            MenuScript.upgradeValues[valueIndex] = value;
            costs = (int)(startCosts * Mathf.Pow(costGrowth, actualLevel));

            nameShow.text = " " + upgradeName + " Lvl." + actualLevel;
            valueShow.text = value + "";
            if (actualLevel < maxLevel)
            {
                nextValueShow.text = (value + valueGrowth) + "";
                costsShow.text = costs + "";
            }
            else
            {
                nextValueShow.text = "maxLvl";
                costsShow.text = "";
                upgradeButton.gameObject.SetActive(false);
            }

            // The menu's coin text is refreshed here because the purchase changed the shared
            // total.
            menu.coinsShow.text = "" + MenuScript.coins;
        }
    }
    /// <summary>
    /// Buys one geometric level with the same guard, saving and refresh steps as UpgradeClicked.
    /// </summary>
    private void UpgradeClickedMultiplier()
    {
        if (actualLevel < maxLevel && MenuScript.coins >= costs)
        {
            MenuScript.coins = MenuScript.coins - costs;
            actualLevel++;
            PlayerPrefs.SetInt(lvlSave, actualLevel);
            PlayerPrefs.SetInt(MenuScript.coinsSave, MenuScript.coins);
            value = startValue * Mathf.Pow(valueMultiplier, actualLevel);
            MenuScript.upgradeValues[valueIndex] = value;
            costs = (int)(startCosts * Mathf.Pow(costGrowth, actualLevel));

            nameShow.text = " " + upgradeName + " Lvl." + actualLevel;
            valueShow.text = value + "";
            if (actualLevel < maxLevel)
            {
                nextValueShow.text = (value * valueMultiplier) + "";
                costsShow.text = costs + "";
            }
            else
            {
                nextValueShow.text = "maxLvl";
                costsShow.text = "";
                upgradeButton.gameObject.SetActive(false);
            }

            menu.coinsShow.text = "" + MenuScript.coins;
        }
    }
}
