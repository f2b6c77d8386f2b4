/*
 * Tests the shooting range scene through the Play, Player and Engine helpers. Most tests start a
 * fresh range with Play.Range(), then act by clicking, looking, holding or Play.Shoot. They
 * advance time with Engine.Run and assert on spawned clones, tags, score, PlayerPrefs, and
 * recorded audio clips and animations. Play.Named finds objects by name, so clone names such as
 * "Bullet(Clone)" must match what the scene spawns. One test instead starts from Player.Start and
 * loads scene 3 to check which gun the saved GunNumber shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RangeTests
{
    [Fact]
    public void Target_hit_adds_its_ScoreCount_and_ten_more_at_its_centre_once_and_keeps_the_best()
    {
        Play.Range();
        GameObject target = Player.Find("Target");
        // Aiming 0.3 units to the side of the target's position misses the centre, so this hit is
        // expected to score only 10.
        Player.LookAt(target.transform.position + new Vector3(0.3f, 0f, 0f));
        Player.Click();
        Engine.Run(0.5f);
        Assert.Equal(10, Play.Score);
        Assert.Equal("ShotedTarget", target.tag);
        // The hit retags the target and moves it below a height of 1.5, which shows it has fallen.
        Assert.True(target.transform.position.y < 1.5f);

        // The range is restarted here, yet the 20 from the Play.Shoot hit is what scorePref holds,
        // so the saved value is the best score.
        Play.Range();
        Play.Shoot("Target");
        Assert.Equal(20, Play.Score);
        Assert.Equal(20, PlayerPrefs.GetInt("scorePref"));
        Assert.Equal(1, PlayerPrefs.GetInt("scoreMustBeLoaded"));
    }

    [Fact]
    public void Click_fires_one_bullet_with_sleeve_flash_and_sound_and_the_next_waits_for_the_clip()
    {
        Play.Range();
        GunAvtomateShooting gun = Player.Find<GunAvtomateShooting>();
        Player.Click();
        Rigidbody bullet = Play.Named("Bullet(Clone)").Single().GetComponent<Rigidbody>();
        // The expected velocity is the spawn point's down direction times BulleSpeed times 20,
        // compared within 0.01.
        Assert.True(Vector3.Distance(-gun.BulletSpawnPoint.up * gun.BulleSpeed * 20, bullet.velocity) < 0.01f);
        Assert.Single(Play.Named("Sleeve(Clone)"));
        Assert.True(gun.MuzzelFlash.gameObject.activeSelf);
        Assert.Equal("Shot", gun.GetComponent<AudioSource>().Played.Last().name);

        // An immediate second click must not spawn another bullet; after 0.3 s the flash is off
        // and a click fires again.
        Player.Click();
        Assert.Single(Play.Named("Bullet(Clone)"));
        Engine.Run(0.3f);
        Assert.False(gun.MuzzelFlash.gameObject.activeSelf);
        Player.Click();
        Assert.Equal(2, Play.Named("Bullet(Clone)").Length);
        // A further 1.1 s removes the sleeve casing.
        Engine.Run(1.1f);
        Assert.Empty(Play.Named("Sleeve(Clone)"));
    }

    [Fact]
    public void Gun_reloads_after_BulletCount_shots_and_on_a_long_hold()
    {
        Play.Range();
        GunAvtomateShooting gun = Player.Find<GunAvtomateShooting>();
        AudioSource audio = gun.GetComponent<AudioSource>();
        int Shots() => audio.Played.Count(c => c.name == "Shot");
        // Fires exactly BulletCount shots, 0.2 s apart, so the next click empties into a reload
        // instead of a shot.
        for (int i = 0; i < gun.BulletCount; i++) { Player.Click(); Engine.Run(0.2f); }
        Player.Click();
        Assert.Equal(gun.BulletCount, Shots());
        Assert.Single(Play.Named("Magazine(Clone)"));
        Assert.Equal("ReloadNoise", audio.Played.Last().name);
        Assert.Equal("HandsReload", gun.Hands.GetComponent<Animation>().Played.Last());
        // After one second of reload time a click shoots again, giving BulletCount + 1 shots.
        Engine.Run(1f);
        Player.Click();
        Assert.Equal(gun.BulletCount + 1, Shots());

        Engine.Run(0.2f);
        // A 1.6 s hold also reloads, and the click after it shoots, yet only one Magazine clone
        // exists afterwards.
        Player.Hold(1.6f);
        Player.Click();
        Assert.Equal(gun.BulletCount + 2, Shots());
        Assert.Single(Play.Named("Magazine(Clone)"));
    }

    [Fact]
    public void Active_PopUp_blocks_shooting()
    {
        Play.Range();
        Player.Find<GunAvtomateShooting>().PopUp.SetActive(true);
        Player.Click();
        Assert.Empty(Play.Named("Bullet(Clone)"));
    }

    [Fact]
    public void Bullet_goes_back_to_the_pool_after_3_to_4_s_and_is_reused_and_scores_again()
    {
        Play.Range();
        Play.Shoot("OneUpTarget");
        GameObject bullet = Play.Named("Bullet(Clone)").Single();
        // At 2.4 s the bullet is still active; by 3.6 s it is disabled, which bounds its life
        // between the two.
        Engine.Run(2.4f);
        Assert.True(bullet.activeSelf);
        Engine.Run(1.2f);
        Assert.False(bullet.activeSelf);

        Play.Shoot("Target");
        // The same bullet object is returned for the next shot, so spent bullets are pooled rather
        // than destroyed.
        Assert.Same(bullet, Play.Named("Bullet(Clone)").Single());
        // The total of 20 equals one centre hit on Target, so the OneUpTarget hit added nothing to
        // the score.
        Assert.Equal(20, Play.Score);
        Assert.Single(Play.Named("WoodHole(Clone)"));
    }

    [Fact]
    public void Bottle_piece_scores_its_parent_and_BottlesDownPoint_frees_its_group_and_scores_it_once()
    {
        Play.Range();
        Play.Shoot("BottlePiece");
        // A piece scores 20 and tags its parent Bottle, not itself.
        Assert.Equal(20, Play.Score);
        Assert.Equal("ShotedTarget", Player.Find("Bottle").tag);

        Transform group = Player.Find("Bottles").transform;
        Play.Shoot("BottlesDown");
        // BottlesDown adds 30, taking 20 to 50, and frees every child of the group from kinematic
        // control.
        Assert.Equal(50, Play.Score);
        Assert.Equal("ShotedTarget", group.tag);
        Assert.All(Enumerable.Range(0, group.childCount), i => Assert.False(group.GetChild(i).GetComponent<Rigidbody>().isKinematic));
    }

    [Fact]
    public void Slow_motion_target_slows_time_for_SlowMotionTime_and_goes_after_one_scaled_second()
    {
        Play.Range();
        GameObject target = Player.Find("SlowMotionTarget");
        Play.Shoot("SlowMotionTarget");
        Assert.Equal(0.1f, Time.timeScale);
        // At a time scale of 0.1, one scaled second takes 10 real seconds, so the target must
        // still exist at 4 s and be gone by 11 s.
        Engine.Run(4f);
        Assert.False(target == null);
        Engine.Run(7f);
        Assert.True(target == null);
        Assert.Equal(1f, Time.timeScale);

        // Hit at about 2.5 s of the bullet's 3 s life: its slow motion still ends after it.
        Play.Range();
        Transform far = Player.Find("SlowMotionTarget").transform;
        // The target is placed about 252 units away, at 178 units along both y and z.
        far.position = new Vector3(0f, 178f, 178f);
        Player.LookAt(far.position);
        Player.Click();
        // Slow motion is still on at 4 s and back to 1 by 15 s.
        Engine.Run(4f);
        Assert.Equal(0.1f, Time.timeScale);
        Engine.Run(11f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void OneUp_target_plays_its_animation_and_gives_a_life()
    {
        Play.Range();
        int lives = Player.Find<PlayerHealth>().Health;
        Play.Shoot("OneUpTarget");
        Assert.Equal(lives + 1, Player.Find<PlayerHealth>().Health);
        // The animation record must hold exactly one clip, OneUpDown.
        Assert.Equal("OneUpDown", Player.Find("OneUpTarget").GetComponent<Animation>().Played.Single());
    }

    [Fact]
    public void Surfaces_make_their_effects_by_static_friction()
    {
        Play.Range();
        // Gathers the names of the clips played by every live bullet's AudioSource.
        string[] Sounds() => Play.Named("Bullet(Clone)").SelectMany(b => b.GetComponent<AudioSource>().Played).Select(c => c.name).ToArray();
        Player.LookAt(Player.Find("Wall").transform.position);
        Player.Click();
        Engine.Run(0.5f);
        // A wall hit leaves one dust clone that is gone within 2.5 s.
        Assert.Single(Play.Named("DustParticle(Clone)"));
        Engine.Run(2f);
        Assert.Empty(Play.Named("DustParticle(Clone)"));

        Play.Shoot("OneUpTarget");
        // The hole is parented to the hit object, so it moves with it.
        Assert.Same(Player.Find("OneUpTarget").transform, Play.Named("MetalHole(Clone)").Single().transform.parent);
        Assert.Single(Play.Named("MetalSparks(Clone)"));
        Assert.Contains("Metal", Sounds());

        Play.Shoot("Target");
        Assert.Same(Player.Find("Target").transform, Play.Named("WoodHole(Clone)").Single().transform.parent);
        Assert.Single(Play.Named("WoodSparks(Clone)"));
        Assert.Contains("Wood", Sounds());

        Play.Shoot("Glass");
        GameObject glass = Play.Named("Glass").Single();
        Assert.NotEmpty(Play.Named("GlassHole(Clone)"));
        Assert.All(Play.Named("GlassHole(Clone)"), h => Assert.Same(glass.transform, h.transform.parent));
        Assert.NotEmpty(Play.Named("GlassSparks(Clone)"));
        Assert.Contains("Glass", Sounds());
        // The shot glass is no longer kinematic, so it falls.
        Assert.False(glass.GetComponent<Rigidbody>().isKinematic);
        // By 38 s the wood hole is gone but glass holes remain; they go within the next 2 s.
        Engine.Run(38f);
        Assert.NotEmpty(Play.Named("GlassHole(Clone)"));
        Assert.Empty(Play.Named("WoodHole(Clone)"));
        Engine.Run(2f);
        Assert.Empty(Play.Named("GlassHole(Clone)"));
    }

    [Fact]
    public void Range_shows_the_gun_saved_in_GunNumber()
    {
        string[] guns = { "Pistol", "Avtomat", "Revolver" };
        // An unknown number such as 7 falls back to the Pistol.
        foreach ((int saved, string shown) in new[] { (0, "Pistol"), (1, "Avtomat"), (2, "Revolver"), (7, "Pistol") })
        {
            Player.Start();
            PlayerPrefs.SetInt("GunNumber", saved);
            Engine.Load(3);
            Engine.Frame();
            // Exactly one of the three guns may exist after a frame.
            Assert.Equal(new[] { shown }, guns.Where(g => Player.Find(g) != null));
        }
    }

    [Fact]
    public void Gun_follows_the_head_also_in_slow_motion_and_the_laser_sight_turns_to_the_gaze()
    {
        Play.Range();
        Play.Shoot("SlowMotionTarget");
        Player.Look("OneUpTarget");
        Assert.Equal(0.1f, Time.timeScale);
        Transform camera = Player.Find("Camera").transform;
        // Even at a time scale of 0.1, the Avtomat's forward must match the camera's within 0.01.
        Assert.True(Vector3.Distance(camera.forward, Player.Find("Avtomat").transform.forward) < 0.01f);

        Transform laser = Player.Find("LaserSight").transform;
        // The laser is expected to point at a spot 1.025 units in front of the target, on its
        // negative z side.
        Vector3 aim = Player.Find("OneUpTarget").transform.position + new Vector3(0f, 0f, -1.025f);
        Assert.True(Vector3.Distance((aim - laser.position).normalized, laser.forward) < 0.01f);
    }
}
