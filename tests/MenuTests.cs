/*
 * Checks the menu scene on its own. Each test starts it through Start.Menu with chosen saved
 * values and then clicks buttons or toggles. It reads the results back from labels, from the lines
 * Play.Show returns as "path: text", from MenuScript.upgradeValues and from PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuStartShowsSavedScoresCoinsAndVersionAndWritesMissingDefaults()
    {
        Start.Menu((Scenes.SaveHS, 12), (Scenes.SaveUpgradeHS, 34), (MenuScript.coinsSave, 250));
        var screen = Play.Show();
        Assert.Contains("Menu/PlayButton/Highscore: Highscore: 12", screen);
        Assert.Contains("Menu/UpgradePlay/Highscore: Highscore: 34", screen);
        Assert.Contains("Menu/Coins: 250", screen);
        Assert.Contains(screen, l => l.StartsWith("Menu/Version: Version "));
        // Starting the menu must write 0 for each listed key. The -1 fallback makes a key that was
        // never written fail the check.
        foreach (string key in new[] { "inverted", "highlightedRockets", "animatedLaser", "adsActivated", "damageLvlSave", "shieldHealthLvlSave" })
            Assert.Equal(0, PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : -1);
    }

    [Fact]
    public void OptionsToggleFlagsAreSavedAndShownOnTheNextStart()
    {
        Start.Menu();
        Assert.True(Play.Click("Menu/OptionsButton"));
        foreach (string toggle in new[] { "InvertedControl", "HighlightingRockets", "AnimatedLaser", "Ads" })
            Assert.True(Play.Click("Menu/OptionsMenu/" + toggle));
        Assert.True(Rocket.highlighting && Laser.animatedLaser && PauseMenuScript.adsActivated);
        // A bitwise AND of two 0/1 values gives 1 only when both toggles were saved as on.
        Assert.Equal(1, PlayerPrefs.GetInt("inverted") & PlayerPrefs.GetInt("adsActivated"));

        // Booting again without Start.Menu keeps the saved prefs, just as the game's next start
        // would.
        Play.Boot();
        Assert.True(Play.Find("Menu/OptionsMenu/Ads").GetComponent<Toggle>().isOn);
        Assert.True(Play.Find("Menu/OptionsMenu/InvertedControl").GetComponent<Toggle>().isOn);
        Play.Click("Menu/OptionsButton");
        // HighlightingRockets came back on after the reboot, so clicking it again turns it off and
        // saves 0.
        Play.Click("Menu/OptionsMenu/HighlightingRockets");
        Assert.False(Rocket.highlighting);
        Assert.Equal(0, PlayerPrefs.GetInt("highlightedRockets"));
    }

    [Fact]
    public void BuyingAnUpgradeRaisesTheLevelTakesTheCostAndSavesBoth()
    {
        Start.Menu((MenuScript.coinsSave, 1000));
        Assert.True(Play.Click("Menu/UpgradeButton"));
        // From 1000 coins, level 1 costs 500 and leaves 500. The panel then shows the value 20,
        // the next value 30 and the next price 562.
        Assert.True(Play.Click("Menu/UpgradeMenu/Damage/Buy"));
        Assert.Equal(" Damage Lvl.1", Start.Text("Menu/UpgradeMenu/Damage"));
        Assert.Equal("20", Start.Text("Menu/UpgradeMenu/Damage/Values/Value"));
        Assert.Equal("30", Start.Text("Menu/UpgradeMenu/Damage/Values/NextValue"));
        Assert.Equal("562", Start.Text("Menu/UpgradeMenu/Damage/Buy/Costs"));
        Assert.Equal("500", Start.Text("Menu/Coins"));
        Assert.Equal((1, 500), (PlayerPrefs.GetInt("damageLvlSave"), PlayerPrefs.GetInt(MenuScript.coinsSave)));
        Assert.Equal(20, MenuScript.upgradeValues[0]);
    }

    [Fact]
    public void TooFewCoinsChangeNothingAndTheLastLevelHidesTheButton()
    {
        Start.Menu((MenuScript.coinsSave, 10000000 + 100));
        Play.Click("Menu/UpgradeButton");
        // The price leaves exactly 100 of the 10,000,100 coins. This upgrade has only one level,
        // so its buy button hides and the next value reads "maxLvl".
        Assert.True(Play.Click("Menu/UpgradeMenu/AbilitiesBlackHole/Buy"));
        Assert.False(Play.Find("Menu/UpgradeMenu/AbilitiesBlackHole/Buy").activeSelf);
        Assert.Equal("maxLvl", Start.Text("Menu/UpgradeMenu/AbilitiesBlackHole/Values/NextValue"));
        Assert.Equal(1, MenuScript.upgradeValues[5]);

        // 100 coins can't pay for a damage level, so the level and the coins stay as they are.
        Play.Click("Menu/UpgradeMenu/Damage/Buy");
        Assert.Equal(" Damage Lvl.0", Start.Text("Menu/UpgradeMenu/Damage"));
        Assert.Equal((0, 100), (PlayerPrefs.GetInt("damageLvlSave"), PlayerPrefs.GetInt(MenuScript.coinsSave)));
    }

    [Fact]
    public void RegenerationUpgradeGrowsByItsMultiplier()
    {
        Start.Menu((MenuScript.coinsSave, 20000), ("regenerationPerSecondShieldLvlSave", 1));
        // This is read before the upgrade panel is opened, so the labels are filled when the menu
        // starts. Level 1 shows 0.5 * 1.2 = 0.6.
        Assert.Equal("0.6", Start.Text("Menu/UpgradeMenu/RegenerationShield/Values/Value"));
        Play.Click("Menu/UpgradeButton");
        Play.Click("Menu/UpgradeMenu/RegenerationShield/Buy");
        Assert.Equal(0.5f * 1.2f * 1.2f, MenuScript.upgradeValues[3], 4);
        Assert.Equal(" Regeneration Lvl.2", Start.Text("Menu/UpgradeMenu/RegenerationShield"));
        // Level 2 gives 0.5 * 1.2² = 0.72 and costs 13200, which leaves 6800 of the 20000 coins.
        Assert.Equal(20000 - 13200, PlayerPrefs.GetInt(MenuScript.coinsSave));
    }
}
