// The start: does Unity's part. Loads the loading scene, then reads the player's commands from
// standard input, one a line, and prints after each what the player would see.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads one command per line until standard input ends; each command that runs prints a fresh
/// Player.Status line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Player.Start(Scenes.PrefsFile);
        Console.WriteLine(Player.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words, so "  wait   2" reads as the words wait and 2.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            float seconds = 0f;
            // Seconds are read with a dot as the decimal point on any machine. A negative or
            // unreadable value leaves hasSeconds false, so "hold -1" or "wait x" falls to the
            // default case.
            bool hasSeconds = words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0;
            switch (words[0])
            {
                case "look" when words.Length > 1:
                    if (!Player.Look(words[1])) Console.WriteLine("nothing called " + words[1] + " is in sight");
                    break;
                case "click": Player.Click(); break;
                case "hold" when hasSeconds: Player.Hold(seconds); break;
                case "wait" when hasSeconds: Engine.Run(seconds); break;
                case "offline": Player.Online(false); break;
                case "online": Player.Online(true); break;
                default:
                    Console.WriteLine("unknown command: " + line.Trim() + " (look NAME, click, hold SECONDS, wait SECONDS, offline, online)");
                    // Skips the status line, which is printed only after a command that ran.
                    continue;
            }
            Console.WriteLine(Player.Status());
        }
        // PlayerPrefs are written to the prefs file once input ends.
        PlayerPrefs.Save();
    }
}
