using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The host's commands: what a player does and sees, one command a line.</summary>
public static class Play
{
    /// <summary>Starts the program: the "Menu" scene is loaded and has started.</summary>
    public static void Boot()
    {
        EngineHost.Reset();
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Frames(2);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineHost.Frame();
    }

    /// <summary>The GameObject at PATH: names from a root object, joined by "/".</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split(new[] { '/' }, 2);
        GameObject root = UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.transform.parent == null && g.name == parts[0]);
        return root == null || parts.Length == 1 ? root : root.transform.Find(parts[1])?.gameObject;
    }

    /// <summary>Active and not under a disabled Canvas.</summary>
    static bool OnScreen(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<Canvas>() is Canvas canvas && !canvas.enabled) return false;
        return go.activeInHierarchy;
    }

    static string PathOf(Transform t) => t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;

    /// <summary>A Button's click, or a Toggle flipped; only an active, interactable one on screen. As in Unity, where a
    /// click is handled inside a frame, every script that is on has had its Start by then.</summary>
    public static bool Click(string path)
    {
        EngineHost.StartScripts();
        GameObject go = Find(path);
        if (go == null || !OnScreen(go)) return false;
        if (go.GetComponent<Button>() is Button button && button.interactable)
            button.onClick.Invoke();
        else if (go.GetComponent<Toggle>() is Toggle toggle)
            toggle.isOn = !toggle.isOn;
        else
            return false;
        return true;
    }

    /// <summary>Each Text and TextMesh on screen, with its path; a TextMesh also with its place in the world.</summary>
    public static List<string> Show()
    {
        var lines = new List<string>();
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(OnScreen))
        {
            if (go.GetComponent<Text>() is Text text)
                lines.Add(PathOf(go.transform) + ": " + text.text);
            if (go.GetComponent<TextMesh>() is TextMesh mesh)
                lines.Add(PathOf(go.transform) + " at " + (Vector2)go.transform.position + ": " + mesh.text);
        }
        return lines;
    }

    /// <summary>Runs one command line and prints what it shows.</summary>
    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "click":
                    if (!Click(w[1])) Console.WriteLine("no active button or toggle at " + w[1]);
                    break;
                case "hold": EngineHost.Hold(Enum.Parse<KeyCode>(w[1])); break;
                case "release": EngineHost.Release(Enum.Parse<KeyCode>(w[1])); break;
                case "touch":
                    EngineHost.Touch(int.Parse(w[1]), new Vector2(Number(w[2]), Number(w[3])), Enum.Parse<TouchPhase>(w[4]));
                    break;
                case "frames": Frames(int.Parse(w[1])); break;
                case "show":
                    Console.WriteLine("-- " + SceneManager.GetActiveScene().name);
                    Show().ForEach(Console.WriteLine);
                    break;
                default:
                    Console.WriteLine("commands: click PATH, hold KEY, release KEY, touch ID X Y PHASE, frames N, show");
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("can't read: " + line);
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
