using System;

/// <summary>Starts the "Menu" scene and reads commands from standard input until it ends.</summary>
public static class Program
{
    public static void Main()
    {
        Play.Boot();
        string line;
        while ((line = Console.ReadLine()) != null) Play.Run(line);
    }
}
