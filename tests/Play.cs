using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The player's moves that the tests share.</summary>
static class Play
{
    /// <summary>The range with the saved automatic gun, past its opening reload.</summary>
    public static void Range()
    {
        Player.Start();
        PlayerPrefs.SetInt("GunNumber", 1);
        Engine.Load(3);
        Engine.Run(1.1f);
    }

    /// <summary>The menu with the automatic gun held and the help board hidden.</summary>
    public static void MenuWithAvtomat()
    {
        Player.Start();
        PlayerPrefs.SetInt("GunNumber", 1);
        Engine.Load(1);
        Player.Look("HideBtn");
        Player.Click();
        Engine.Run(0.2f);
    }

    public static void Shoot(string name)
    {
        Assert.True(Player.Look(name));
        Player.Click();
        Engine.Run(0.5f);
    }

    public static int Score => Player.Find<ScoreController>().Score;

    public static GameObject[] Named(string name) => Engine.Live.Where(g => g.name == name).ToArray();

    public static int SceneIndex => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
}
