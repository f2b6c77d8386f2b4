// What the player does and sees: the commands of Program, also used by the tests.
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    static readonly string[] Shown = { "HelpBoard", "HelperBoard", "ScoreBoard", "Leaderboard", "PopUp", "HideBtn", "HelperHideBtn",
        "PlayBtn", "RefreshBtn", "Pistol", "Avtomat", "Revolver", "StandPistol", "StandAvtomat", "StandRevolver" };

    /// <summary>Forgets all state, then opens the loading scene, with PlayerPrefs kept in prefsFile if given.</summary>
    public static void Start(string prefsFile = null)
    {
        Engine.Reset();
        Scenes.Register();
        string[] others = { "Ann", "Ben", "Cleo", "Dan", "Eva" };
        for (int i = 0; i < others.Length; i++)
            PlayGamesPlatform.Instance.AddScore(Scenes.LeaderboardID, "player" + i, others[i], 500 - 100 * i);
        PlayerPrefs.Path = prefsFile;
        Engine.Load(0);
    }

    public static GameObject Find(string name) => Engine.Live.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    public static T Find<T>() => Engine.Live.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>Turns the head to face the named object, then lets 1 s pass so the gun follows.</summary>
    public static bool Look(string name)
    {
        GameObject target = Find(name);
        if (target == null) return false;
        LookAt(target.transform.position);
        return true;
    }

    public static bool LookAt(Vector3 point)
    {
        GameObject camera = Find("Camera");
        if (camera == null) return false;
        camera.transform.rotation = Quaternion.LookRotation(point - camera.transform.position);
        Engine.Run(1f);
        return true;
    }

    public static void Click() => Hold(0f);

    public static void Hold(float seconds)
    {
        Engine.Held = true;
        Engine.Frame();
        Engine.Run(seconds);
        Engine.Held = false;
        Engine.Frame();
    }

    public static void Online(bool online)
    {
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        Engine.Run(0.1f);
    }

    /// <summary>One line: the scene, the shown texts, the range's score and lives, the shown boards, buttons and guns.</summary>
    public static string Status()
    {
        GameObject[] live = Engine.Live.Where(g => g.activeInHierarchy).ToArray();
        var texts = live.Select(g => g.GetComponent<Text>())
            .Where(t => t != null && t.text != "" && t.transform.root.GetComponent<MeshRenderer>()?.enabled != false)
            .Select(t => "\"" + t.text + "\"");
        string line = "scene " + SceneManager.GetActiveScene().buildIndex + " | " + string.Join(" ", texts);
        ScoreController score = Find<ScoreController>();
        if (score != null) line += " | score " + score.Score + " lives " + Find<PlayerHealth>().Health;
        var shown = live.Where(g => Shown.Contains(g.name) && g.GetComponent<MeshRenderer>()?.enabled != false).Select(g => g.name);
        return line + " | shown: " + string.Join(" ", shown);
    }
}
