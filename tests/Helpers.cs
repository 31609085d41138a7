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
        return Enter(button);
    }

    public static ObjectorSpawner Enter(string button = "Menu/PlayButton")
    {
        Assert.True(Play.Click(button));
        Play.Frames(1);
        return One<ObjectorSpawner>();
    }

    /// <summary>All objectors spawn at the centre; plain ones survive the beam and fire rockets of 25.</summary>
    public static ObjectorSpawner CentreField(ObjectorSpawner spawner)
    {
        spawner.GetComponent<BoxCollider2D>().size = new Vector2(0.01f, 0.01f);
        spawner.pointsGravitation = 0;
        spawner.objector.GetComponent<ObjectorScript>().maxHealth = 1000;
        spawner.objector.GetComponent<ObjectorScript>().damage = 25;
        return spawner;
    }

    /// <summary>Runs frames until the game is over.</summary>
    public static void UntilGameOver()
    {
        for (int i = 0; i < 3000 && !Laser.gameOver; i++) Play.Frames(1);
        Assert.True(Laser.gameOver);
    }

    /// <summary>What the program prints while the action runs.</summary>
    public static string Printed(System.Action action)
    {
        var writer = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        System.Console.SetOut(writer);
        try { action(); } finally { System.Console.SetOut(console); }
        return writer.ToString();
    }

    /// <summary>The beam sweeps the field: both cannons down to the bottom, then up to the top.</summary>
    public static void Sweep(int times = 1, System.Func<bool> until = null)
    {
        for (int i = 0; i < times * 160 && until?.Invoke() != true; i++)
        {
            bool down = i % 160 < 80;
            Keys(false, KeyCode.W, KeyCode.S, KeyCode.UpArrow, KeyCode.DownArrow);
            Keys(true, down ? KeyCode.W : KeyCode.S, down ? KeyCode.UpArrow : KeyCode.DownArrow);
            Play.Frames(1);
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

    /// <summary>Both cannons, at one height, move to y and are held there.</summary>
    public static void Aim(float y)
    {
        float now = Object.FindObjectsOfType<Cannon>()[0].transform.position.y;
        Keys(false, KeyCode.W, KeyCode.S, KeyCode.UpArrow, KeyCode.DownArrow);
        if (y < now) Keys(true, KeyCode.W, KeyCode.UpArrow); else Keys(true, KeyCode.S, KeyCode.DownArrow);
        Play.Frames((int)System.Math.Round(System.Math.Abs(now - y) * 10));
        HoldBoth();
    }

    /// <summary>Both cannons held still and active: up and down keys of each side at once.</summary>
    public static void HoldBoth() => Keys(true, KeyCode.W, KeyCode.S, KeyCode.UpArrow, KeyCode.DownArrow);
}
