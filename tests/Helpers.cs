using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as a player does, with what a returning player has saved.</summary>
static class Start
{
    public static void Menu(params (string key, int value)[] saved)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        // A new process starts with these; the test process keeps them from the previous test.
        Laser.gameOver = false;
        ObjectorScript.gamePaused = false;
        UnityEngine.Random.InitState(7);
        Play.Boot();
    }

    /// <summary>From the menu's play button into the scene, which has started.</summary>
    public static void Game(string button = "Menu/PlayButton", params (string key, int value)[] saved)
    {
        Menu(saved);
        Assert.True(Play.Click(button));
        Play.Frames(2);
    }

    public static string Text(string path) => Play.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    public static T One<T>() where T : Object => Object.FindObjectsOfType<T>().Single();

    /// <summary>Both cannons held still and active: up and down keys of each side at once.</summary>
    public static void HoldBoth()
    {
        foreach (var key in new[] { KeyCode.W, KeyCode.S, KeyCode.UpArrow, KeyCode.DownArrow }) EngineHost.Hold(key);
    }
}
