using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using Immersv;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void Online_loading_shows_an_ad_and_then_the_menu()
    {
        Player.Start();
        bool adEnded = false;
        ImmersvSDK.Ads.OnAdComplete += _ => adEnded = true;
        // Half a second is 25 frames, so both the ad's completion and the switch to scene 1 must
        // land within them.
        Engine.Run(0.5f);
        Assert.True(adEnded);
        Assert.Equal(1, Play.SceneIndex);

        int ready = 0;
        ImmersvSDK.Ads.OnAdReady += () => ready++;
        SDKExample.ShowAd();
        // Five frames pass, and the ready event must fire exactly once in them.
        Engine.Run(0.1f);
        Assert.Equal(1, ready);
    }

    [Fact]
    public void Offline_loading_opens_the_menu_at_once_and_with_no_ad_the_timer_does_after_12_s()
    {
        Player.Start();
        Player.Online(false);
        Assert.Equal(1, Play.SceneIndex);
        Assert.True(Player.Find<Leaderboard>().NoInternet.activeSelf);

        Player.Start();
        ImmersvSDK.Ads.NoFill = true;
        // 11.8 s rounds to 590 frames and scene 0 must still be active. The extra 0.4 s brings the
        // total to 610 frames (12.2 s), so the scene must change within that window.
        Engine.Run(11.8f);
        Assert.Equal(0, Play.SceneIndex);
        Engine.Run(0.4f);
        Assert.Equal(1, Play.SceneIndex);

        ImmersvSDK.Ads.NoFill = false;
        SDKExample.ShowAd();
        Engine.Frame();
        Assert.True(ImmersvSDK.Ads.IsLeavingForAd);
    }

    [Fact]
    public void Gazed_buttons_light_up_and_Hide_HelperHide_Play_and_Refresh_act_on_click()
    {
        Player.Start();
        // Load builds scene 1 at once and sends Awake and OnEnable. Start waits for the first
        // frame's FixedUpdate pass.
        Engine.Load(1);
        CrossHair cross = Player.Find<CrossHair>();
        MeshRenderer hide = cross.HideButton.GetComponent<MeshRenderer>();
        Player.Look("HideBtn");
        Assert.Same(cross.SetHideBtnMaterial, hide.material);
        Player.Click();
        Assert.Null(Player.Find("HelpBoard"));
        Assert.Same(cross.HideBtnMaterial, hide.material);
        Assert.Null(Player.Find("PlayBtn"));

        Player.Find<MenuScore>().Score = 300;
        // One frame runs FixedUpdate and Update on the live scripts, so they see the score of 300
        // before the helper button is gazed.
        Engine.Frame();
        Player.Look("HelperHideBtn");
        Player.Click();
        Assert.Null(Player.Find("HelperBoard"));
        Assert.Equal(1, PlayerPrefs.GetInt("_helper"));
        Assert.NotNull(Player.Find("PlayBtn"));

        Player.Look("RefreshBtn");
        Player.Click();
        // The crosshair found before the refresh now compares equal to null while the index is
        // still 1, which shows that scene 1 was rebuilt.
        Assert.True(cross == null);
        Assert.Equal(1, Play.SceneIndex);
        Player.Look("PlayBtn");
        Player.Click();
        Assert.Equal(3, Play.SceneIndex);
    }

    [Fact]
    public void Stand_gun_hides_the_held_gun_under_gaze_and_a_click_picks_it_for_the_range()
    {
        Player.Start();
        Engine.Load(1);
        Player.Look("StandRevolver");
        Assert.Null(Player.Find("Pistol"));
        Player.Click();
        Player.Look("Plate2");
        string[] shown = { "Pistol", "Avtomat", "Revolver", "StandPistol", "StandAvtomat", "StandRevolver" };
        // Where keeps the array's order, so the expected names follow the order of shown.
        Assert.Equal(new[] { "Revolver", "StandPistol", "StandAvtomat" }, shown.Where(g => Player.Find(g) != null));
        Assert.Equal(2, PlayerPrefs.GetInt("GunNumber"));
        Engine.Load(3);
        // The frame lets the range's scripts run Start before the revolver is looked for.
        Engine.Frame();
        Assert.NotNull(Player.Find("Revolver"));
    }

    [Fact]
    public void Plates_and_bottles_add_to_the_menu_score_once_each_until_the_helper_shows()
    {
        Play.MenuWithAvtomat();
        MenuScore menu = Player.Find<MenuScore>();
        Play.Shoot("Plate1");
        // The second shot at the same plate adds nothing, so the score stays at 100.
        Play.Shoot("Plate1");
        Assert.Equal(100, menu.Score);
        Assert.Equal(100, PlayerPrefs.GetInt("menuScore"));
        Assert.Equal("Your Score 100", menu.MenuScoreCount.text);

        // The bottle adds 50, taking the score from 100 to 150.
        Play.Shoot("MenuBottle");
        Assert.Equal(150, menu.Score);
        Assert.False(Player.Find("MenuBottleTop").GetComponent<Rigidbody>().isKinematic);
        Play.Shoot("Plate2");
        Assert.NotNull(Player.Find("ScoreBoard"));
        Play.Shoot("Plate3");
        Assert.NotNull(Player.Find("HelperBoard"));
        Assert.Null(Player.Find("ScoreBoard"));
    }

    [Fact]
    public void Stored_menu_score_keeps_the_score_board_hidden()
    {
        Player.Start();
        // The value is stored before Load so the scene's scripts find it from their first calls
        // on.
        PlayerPrefs.SetInt("menuScore", 300);
        Engine.Load(1);
        Engine.Frame();
        Assert.Null(Player.Find("ScoreBoard"));
        Assert.Null(Player.Find("HelperBoard"));
    }

    [Fact]
    public void Leaderboard_shows_the_player_and_the_top_five_reports_a_flagged_best_and_follows_the_connection()
    {
        Player.Start();
        PlayerPrefs.SetInt("scorePref", 450);
        PlayerPrefs.SetInt("scoreMustBeLoaded", 1);
        Engine.Load(1);
        Leaderboard board = Player.Find<Leaderboard>();
        Assert.Equal(new[] { "player0", "player1", "player2", "player3", "player4" }, board.userNames.Skip(1).Select(t => t.text));
        Assert.Equal(new[] { "500", "400", "300", "200", "100" }, board.userScores.Skip(1).Select(t => t.text));
        // 0.6 s is 30 frames; by then the placeholder rows have been replaced by the fetched
        // names.
        Engine.Run(0.6f);
        Assert.Equal(new[] { "1. Ann", "2. Ben", "3. Cleo", "4. Dan", "5. Eva" }, board.userNames.Skip(1).Select(t => t.text));
        Assert.Equal(450, PlayGamesPlatform.Instance.BestScore(Scenes.LeaderboardID, "local"));
        Assert.Equal(0, PlayerPrefs.GetInt("scoreMustBeLoaded"));

        Player.Online(false);
        Assert.False(board.Leaders.activeSelf);
        Assert.True(board.NoInternet.activeSelf);
        Player.Online(true);
        Assert.True(board.Leaders.activeSelf);
        Assert.False(board.NoInternet.activeSelf);
        Assert.Equal("2. You", board.userNames[0].text);
        Assert.Equal("450", board.userScores[0].text);

        Engine.Load(3);
        Engine.Frame();
        // The board survives loading scene 3, because Load destroys only objects whose root is not
        // kept.
        Assert.False(board == null);
        Assert.False(board.GetComponent<MeshRenderer>().enabled);
        Engine.Load(1);
        Engine.Run(0.1f);
        // After returning to scene 1, exactly one Leaderboard exists, and it is the same one that
        // was kept.
        Assert.Same(board, UnityEngine.Object.FindObjectsOfType(typeof(Leaderboard)).Single());
        Assert.True(board.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void Refused_sign_in_logs_it_and_leaves_the_rows()
    {
        Player.Start();
        PlayGamesPlatform.Instance.RefuseSignIn = true;
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // The finally block restores the console even if the load throws; Debug.Log writes to
        // Console, so the message is captured in log.
        try { Engine.Load(1); }
        finally { Console.SetOut(console); }
        Assert.Contains("not authenticate", log.ToString());
        Assert.All(Player.Find<Leaderboard>().userNames, t => Assert.Equal("", t.text));
    }

    [Fact]
    public void Best_range_score_shows_in_the_next_run_and_is_reported()
    {
        // The same temporary file backs PlayerPrefs in both starts. The target's score written in
        // the first run can therefore be read back in the second.
        string prefs = Path.GetTempFileName();
        Player.Start(prefs);
        PlayerPrefs.SetInt("GunNumber", 1);
        Engine.Load(3);
        Engine.Run(1.1f);
        Play.Shoot("Target");

        Player.Start(prefs);
        Engine.Run(0.5f);
        Assert.Equal("Your High Score 20", Player.Find<MenuScore>().ScoreCount.text);
        Assert.Equal(20, PlayGamesPlatform.Instance.BestScore(Scenes.LeaderboardID, "local"));
        File.Delete(prefs);
    }
}
