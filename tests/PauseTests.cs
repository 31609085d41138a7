/*
 * Tests the in-game pause button, the pause menu and its options panel. A game that gets no input
 * pauses itself, so tests that check running states first hold both cannons with Start.HoldBoth.
 * Scene changes, restart and leaving for the menu, need frames to run before they show in the
 * active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PauseTests
{
    static bool PauseMenuShown => Play.Find("PauseMenu").GetComponent<Canvas>().enabled;

    [Fact]
    public void ThePauseButtonPausesAndResumesAndThePauseMenuRestartsOpensOptionsAndLeaves()
    {
        ObjectorSpawner spawner = Start.Game();
        Start.HoldBoth();
        // Holding both cannons stops the automatic pause, so only the button toggles pausing here.
        Play.Frames(3);
        Assert.False(PauseMenuShown);
        Assert.True(Play.Click("Canvas/PauseButton"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(PauseMenuShown && ObjectorScript.gamePaused);
        Play.Click("Canvas/PauseButton");
        Assert.Equal(1, Time.timeScale);
        Assert.False(PauseMenuShown || ObjectorScript.gamePaused);

        Play.Click("Canvas/PauseButton");
        Assert.True(Play.Click("PauseMenu/OptionsButton"));
        Assert.True(Play.Find("PauseMenu/OptionsMenu").activeSelf);
        // Restarting loads a fresh Game scene, so the spawner from the old scene is destroyed and
        // compares equal to null.
        Assert.True(Play.Click("PauseMenu/RestartButton"));
        Play.Frames(1);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.True(spawner == null);
        Play.Frames(2);
        Play.Click("Canvas/PauseButton");
        Assert.True(Play.Click("PauseMenu/MenuButton"));
        Play.Frames(2);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void InGameOptionsShowAndSaveTheTogglesMoveTheHandlesAndOpenTheImpressumAndPolicy()
    {
        Start.Game(saved: ("highlightedRockets", 1));
        Play.Frames(2);
        Assert.True(Play.Click("PauseMenu/OptionsButton"));
        Play.Click("PauseMenu/OptionsMenu/AnimatedLaser");
        // The highlight option saved before entering already shows as on in the in-game panel.
        Assert.True(Play.Find("PauseMenu/OptionsMenu/HighlightingRockets").GetComponent<Toggle>().isOn);
        Assert.Equal(1, PlayerPrefs.GetInt("animatedLaser"));
        Assert.True(Laser.animatedLaser);

        Assert.Equal(4, Play.Find("EdgeLeft/Handle").transform.position.y, 3);
        Play.Click("PauseMenu/OptionsMenu/InvertedControl");
        Assert.True(EdgeScript.inverted);
        Assert.Equal(1, PlayerPrefs.GetInt("inverted"));
        // Inverted control moves both handles from the top edge at 4 to the bottom at -4.
        Assert.Equal(-4, Play.Find("EdgeLeft/Handle").transform.position.y, 3);
        Assert.Equal(-4, Play.Find("EdgeRight/Handle").GetComponent<HandleScript>().y, 3);

        Animator panel = Play.Find("PauseMenu/OptionsMenu").GetComponent<Animator>();
        Play.Click("PauseMenu/OptionsMenu/ImpressumButton");
        // The animator needs a frame to switch between its Impressum and Closed states.
        Play.Frames(1);
        Assert.True(panel.GetCurrentAnimatorStateInfo(0).IsName("Impressum"));
        Play.Click("PauseMenu/OptionsMenu/ImpressumButton");
        Play.Frames(1);
        Assert.True(panel.GetCurrentAnimatorStateInfo(0).IsName("Closed"));
        // Start.Printed captures console output, which is the only sign of the page the button
        // opens.
        Assert.Contains("Opening http://privacy.example/games/privacyPolicys.html", Start.Printed(() => Play.Click("PauseMenu/OptionsMenu/PrivacyPolicyButton")));
    }

    [Fact]
    public void CoinsEarnedInARunAreSavedOnEachPauseOnce()
    {
        ObjectorSpawner spawner = Start.Game(saved: (MenuScript.coinsSave, 100));
        spawner.prevalenceCoin = 100000;
        Play.Frames(5);
        Start.Aim(Object.FindObjectsOfType<CoinScript>()[0].transform.position.y);
        Play.Frames(1);
        int earned = ObjectorSpawner.gameCoins;
        Assert.True(earned >= 25);
        // Releasing every key pauses the game on its own within two frames, and that pause saves
        // the run's coins on top of the 100.
        Start.Keys(false, KeyCode.W, KeyCode.S, KeyCode.UpArrow, KeyCode.DownArrow);
        Play.Frames(2);
        Assert.Equal(100 + earned, PlayerPrefs.GetInt(MenuScript.coinsSave));
        Start.HoldBoth();
        Play.Frames(2);
        Play.Click("Canvas/PauseButton");
        // A second pause, through the button, must not add the same coins again.
        Assert.Equal(100 + earned, PlayerPrefs.GetInt(MenuScript.coinsSave));
    }
}
