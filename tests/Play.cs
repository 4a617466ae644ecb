using System;
using System.IO;
using Host;
using UnityEngine;

// Runs the program as a player does: the host's start, then typed commands.
public static class Play
{
    // A new player: an empty data folder, then the program's start (the logo scene).
    public static string Start()
    {
        // A fresh folder per start keeps every test's saved data apart from the others.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Program.Boot(dir);
        return dir;
    }

    // The program ends (PlayerPrefs saved, as the host does) and starts again over the same data.
    public static void Restart(string dir)
    {
        // Saved first so the next boot reads the PlayerPrefs this run wrote, as the host does when
        // the program ends.
        PlayerPrefs.Save();
        Program.Boot(dir);
    }

    public static void Type(params string[] lines)
    {
        foreach (string line in lines) Program.Execute(line);
    }
}
