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

    /// <summary>From the menu's button into the scene: built, its scripts not yet started.</summary>
    public static ObjectorSpawner Game(string button = "Menu/PlayButton", params (string key, int value)[] saved)
    {
        Menu(saved);
        Assert.True(Play.Click(button));
        Play.Frames(1);
        return One<ObjectorSpawner>();
    }

    /// <summary>The beam sweeps the field: both cannons down to the bottom, then up to the top.</summary>
    public static void Sweep(int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Keys(true, KeyCode.W, KeyCode.UpArrow);
            Play.Frames(80);
            Keys(false, KeyCode.W, KeyCode.UpArrow);
            Keys(true, KeyCode.S, KeyCode.DownArrow);
            Play.Frames(80);
            Keys(false, KeyCode.S, KeyCode.DownArrow);
        }
    }

    public static void Keys(bool hold, params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
            if (hold) EngineHost.Hold(key); else EngineHost.Release(key);
    }

    /// <summary>A saved damage level that kills an objector in one frame of the beam.</summary>
    public static readonly (string, int) StrongBeam = ("damageLvlSave", 148);

    public static string Text(string path) => Play.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>The objectors on the field that are not shot.</summary>
    public static ObjectorScript[] Objectors() => Object.FindObjectsOfType<ObjectorScript>().Where(o => !o.shot).ToArray();

    public static T One<T>() where T : Object => Object.FindObjectsOfType<T>().Single();

    /// <summary>Both cannons held still and active: up and down keys of each side at once.</summary>
    public static void HoldBoth() => Keys(true, KeyCode.W, KeyCode.S, KeyCode.UpArrow, KeyCode.DownArrow);
}
