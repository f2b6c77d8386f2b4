// Unity's part: the scenes' objects, with their fields set as the scene files would. Art, sound,
// clips and prefabs are blank placeholders.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Program passes this to Player.Start, which sets it as PlayerPrefs.Path, so keys such as
    /// scorePref are kept in this file.
    /// </summary>
    public const string PrefsFile = "playerprefs.txt";
    /// <summary>
    /// Player.Start seeds this board with five other players scoring 500, 400, 300, 200 and 100.
    /// </summary>
    public const string LeaderboardID = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// Builders are keyed by build index. Player.Start calls Engine.Load(0), whose LoadingLevel has
    /// SceneNumber 1 for the menu, and the range is index 3, the number Status prints.
    /// </summary>
    public static void Register()
    {
        Engine.Register(0, () => Make("LoadingLevel").AddComponent<LoadingLevel>().SceneNumber = 1);
        Engine.Register(1, Menu);
        Engine.Register(3, Range);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        // The parent was set through Transform.parent, which keeps the world position, so this
        // later write makes x, y and z count from the parent. HideBtn at (0, -0.4, -0.05) under
        // the help board at (-2.5, 1.6, 3) lands at (-2.5, 1.2, 2.95).
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    // A solid object that rays hit; friction picks the surface (.7 dust, .2 metal, .3 wood, .4 glass).
    static GameObject Solid(string name, Transform parent, float x, float y, float z, string tag, float friction, Vector3 size, bool kinematic = false, int score = 0)
    {
        GameObject g = Make(name, parent, x, y, z, tag);
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.material.staticFriction = friction;
        // Only kinematic solids get a Rigidbody here, which holds the bottle pieces, glass and
        // slow-motion target still; the range's Target adds its own Rigidbody after the call.
        if (kinematic) g.AddComponent<Rigidbody>().isKinematic = true;
        // With the default score of 0 no TargetScoreCount is added; bottle groups carry theirs on
        // the parent instead of on the pieces that are hit.
        if (score > 0) g.AddComponent<TargetScoreCount>().ScoreCount = score;
        return g;
    }

    static GameObject Shown(string name, Transform parent, float x, float y, float z, string tag = "Untagged")
    {
        GameObject g = Make(name, parent, x, y, z, tag);
        // Status lists a name from its Shown list, and texts whose root carries this renderer,
        // only while it is enabled; an active object with no MeshRenderer always counts as shown.
        g.AddComponent<MeshRenderer>();
        return g;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Make(name, parent).AddComponent<Text>();
        // Status skips labels whose text is empty, so YourScore and HighScore appear only once
        // something writes to them.
        t.text = text;
        return t;
    }

    static AnimationClip Clip(string name, float length) => new AnimationClip { name = name, length = length };
    static AudioClip[] Sounds(string name) => new[] { new AudioClip { name = name } };
    static Transform Prefab(string name) => Engine.Prefab(Make(name).transform);

    /// <summary>
    /// Eye height 1.6 matches the boards and targets; Player.LookAt finds this object by the name
    /// Camera and turns it.
    /// </summary>
    static Transform Camera() => Make("Camera", null, 0, 1.6f, 0).transform;

    // The GameController's bullet and sleeve pools.
    static GameObject GameController()
    {
        GameObject gc = Make("GameController", tag: "GameController");
        GameObject bullet = Make("Bullet");
        bullet.AddComponent<Rigidbody>().useGravity = false;
        bullet.AddComponent<AudioSource>();
        BulletScript script = bullet.AddComponent<BulletScript>();
        script.metalHit = Prefab("MetalHole");
        script.treeHit = Prefab("WoodHole");
        script.GlassHit = Prefab("GlassHole");
        script.DustParticle = Prefab("DustParticle");
        script.Metal_Sparks = Prefab("MetalSparks");
        script.Tree_Sparks = Prefab("WoodSparks");
        script.Glass_Sparks = Prefab("GlassSparks");
        script.MetalAudio = Sounds("Metal");
        script.TreeAudio = Sounds("Wood");
        script.GlassAudio = Sounds("Glass");
        script.OneUpAnimDown = Clip("OneUpDown", 0.5f);
        // Engine.Set fills BulletPool's private _bullet field, as the inspector would, with the
        // BulletScript component rather than its object.
        Engine.Set(gc.AddComponent<BulletPool>(), "_bullet", Engine.Prefab(script));

        GameObject sleeve = Make("Sleeve");
        sleeve.AddComponent<Rigidbody>();
        // Instantiate copies component fields, so every sleeve PoolObject.Produce makes from this
        // prefab keeps Destroy_Time 1.
        sleeve.AddComponent<Destroyer>().Destroy_Time = 1f;
        Engine.Set(gc.AddComponent<PoolObject>(), "_sleeve", Engine.Prefab(sleeve.transform).gameObject);
        return gc;
    }

    // Pistol, Avtomat and Revolver, held at the camera. Only the automatic one shoots, along the
    // gaze: bullets leave along the spawn point's -up. Its laser sight turns toward the point gazed at.
    static GameObject[] Guns(Transform camera, GameObject popUp)
    {
        GameObject gun = Make("Avtomat");
        gun.AddComponent<GunsMovement>().Camera = camera.gameObject;
        gun.AddComponent<Animation>();
        gun.AddComponent<AudioSource>();
        GunAvtomateShooting s = gun.AddComponent<GunAvtomateShooting>();
        s.Pivot = Make("Pivot", gun.transform).transform;
        Make("LaserSight", gun.transform, 0.05f, -0.05f, 0.2f).AddComponent<LookAtTarget>().Camera = camera;
        s.BulletSpawnPoint = Make("BulletSpawnPoint", gun.transform, 0, 0, 0.3f).transform;
        // Euler(-90, 0, 0) turns the point's up into (0, 0, -1), so its -up, the way bullets
        // leave, is (0, 0, 1), the gun's own forward.
        s.BulletSpawnPoint.localRotation = Quaternion.Euler(-90, 0, 0);
        s.MuzzelFlash = Make("MuzzleFlash", s.BulletSpawnPoint).transform;
        s.BulletSparks = Make("SleeveSpawn", gun.transform, 0.1f, -0.1f, 0.2f).transform;
        s.Hands = Make("Hands", gun.transform).transform;
        s.Hands.gameObject.AddComponent<Animation>();
        s.Magazin = Shown("Magazin", gun.transform, 0, -0.3f, 0.2f).transform;
        s.AKSMagazin = Shown("AKSMagazin", gun.transform, 0, -0.15f, 0.2f).transform;
        s.MagazinSpawnPoint = Make("MagazinSpawnPoint", gun.transform, 0, -0.15f, 0.2f).transform;
        s.MagazinPrefab = Prefab("Magazine").gameObject;
        // The Rigidbody goes on the prefab itself, so each magazine copied from it has one.
        s.MagazinPrefab.AddComponent<Rigidbody>();
        s.BulleSpeed = 5f;
        // In the menu this is the help board; in the range it is the PopUp object.
        s.PopUp = popUp;
        s.Animations = new[] { Clip("Shot", 0.1f) };
        s.HandsAnimations = new[] { Clip("HandsShot", 0.1f) };
        s.ReloadAnim = Clip("Reload", 1f);
        s.HandsReloadAnim = Clip("HandsReload", 1f);
        s.ShootingAudio = Sounds("Shot");
        s.ReloadNoise = Sounds("ReloadNoise");
        // Callers read this by index: 0 Pistol, 1 Avtomat, 2 Revolver. Pistol and Revolver are
        // bare objects with no scripts.
        return new[] { Make("Pistol"), gun, Make("Revolver") };
    }

    static void Menu()
    {
        Transform camera = Camera();
        GameObject help = Shown("HelpBoard", null, -2.5f, 1.6f, 3f);
        Label("HelpText", help.transform, "Hide this board, pick a gun and shoot the plates");
        GameObject helper = Shown("HelperBoard", null, 2.5f, 1.6f, 3f);
        Label("HelperText", helper.transform, "Well done! Hide this board and press Play");
        GameObject[] guns = Guns(camera, help);

        CrossHair cross = camera.gameObject.AddComponent<CrossHair>();
        cross.Gun = guns[0];
        cross.GunAvtomate = guns[1];
        cross.Gun2 = guns[2];
        Vector3 stand = new Vector3(0.3f, 0.3f, 0.3f);
        cross.StendGun = Solid("StandPistol", null, -0.6f, 1f, 1.5f, "Gun", 0.6f, stand);
        cross.StendGunAvtomate = Solid("StandAvtomat", null, 0f, 1f, 1.5f, "Gun", 0.6f, stand);
        cross.StendGun2 = Solid("StandRevolver", null, 0.6f, 1f, 1.5f, "Gun", 0.6f, stand);
        Vector3 button = new Vector3(0.4f, 0.2f, 0.05f);
        // Each button is tagged with its own name and is a child of its board, so deactivating the
        // board deactivates the button too.
        cross.HideButton = Shown("HideBtn", help.transform, 0f, -0.4f, -0.05f, "HideBtn").transform;
        cross.HelperHideButton = Shown("HelperHideBtn", helper.transform, 0f, -0.4f, -0.05f, "HelperHideBtn").transform;
        cross.PlayButton = Shown("PlayBtn", null, -0.5f, 0.5f, 3f, "PlayBtn").transform;
        cross.RefreshButton = Shown("RefreshBtn", null, 0.5f, 0.5f, 3f, "RefreshBtn").transform;
        // Shown adds no collider, so each button gets one here for rays to hit.
        foreach (Transform b in new[] { cross.HideButton, cross.HelperHideButton, cross.PlayButton, cross.RefreshButton })
            b.gameObject.AddComponent<BoxCollider>().size = button;
        cross.PlayBtnMaterial = new Material { name = "Play" };
        cross.SetPlayBtnMaterial = new Material { name = "PlayLit" };
        cross.RefreshBtnMaterial = new Material { name = "Refresh" };
        cross.SetRefreshBtnMaterial = new Material { name = "RefreshLit" };
        cross.HideBtnMaterial = new Material { name = "Hide" };
        cross.SetHideBtnMaterial = new Material { name = "HideLit" };
        cross.PopUp = help;
        cross.HelpBoard = help.transform;
        cross.HelpBoard2 = helper.transform;

        // The menu's GameController has MenuScore and no ScoreController, so Status shows no score
        // or lives in the menu.
        MenuScore menu = GameController().AddComponent<MenuScore>();
        menu.MenuScoreObj = Shown("ScoreBoard", null, 0f, 3f, 4f);
        menu.MenuScoreCount = Label("YourScore", menu.MenuScoreObj.transform);
        menu.ScoreCount = Label("HighScore", null);
        menu.Helper = helper;
        Vector3 plate = new Vector3(0.5f, 0.5f, 0.05f);
        Solid("Plate1", null, -2f, 2f, 6f, "MenuTarget", 0.2f, plate, score: 100);
        Solid("Plate2", null, 0f, 2.5f, 6f, "MenuTarget", 0.2f, plate, score: 100);
        Solid("Plate3", null, 2f, 2f, 6f, "MenuTarget", 0.2f, plate, score: 100);
        // The group's 50 points sit on the parent; its two kinematic pieces hold none, and only
        // the lower one carries the BottlesDownPointMenu tag.
        Transform bottles = Make("MenuBottles", null, 3.5f, 1.5f, 6f).transform;
        bottles.gameObject.AddComponent<TargetScoreCount>().ScoreCount = 50;
        Solid("MenuBottle", bottles, 0f, 0f, 0f, "BottlesDownPointMenu", 0.4f, stand, true);
        Solid("MenuBottleTop", bottles, 0f, 0.4f, 0f, "Untagged", 0.4f, stand, true);

        GameObject board = Shown("Leaderboard", null, 2.26f, 2f, 3.08f);
        Leaderboard leaderboard = board.AddComponent<Leaderboard>();
        leaderboard.Root = board;
        leaderboard.Leaders = Make("Leaders", board.transform);
        leaderboard.NoInternet = Label("NoInternet", board.transform, "No Internet").gameObject;
        // Starts inactive, so Status lists its text only after something activates it.
        leaderboard.NoInternet.SetActive(false);
        // Six rows: five seeded players plus the local one. Each name label also holds that row's
        // RawImage.
        for (int i = 0; i < 6; i++)
        {
            leaderboard.userNames[i] = Label("Name" + i, leaderboard.Leaders.transform);
            leaderboard.images[i] = leaderboard.userNames[i].gameObject.AddComponent<RawImage>();
            leaderboard.userScores[i] = Label("Score" + i, leaderboard.Leaders.transform);
        }
    }

    static void Range()
    {
        Transform camera = Camera();
        GameObject popUp = Shown("PopUp", null, 0f, 1.6f, 2f);
        popUp.SetActive(false);
        GameObject[] guns = Guns(camera, popUp);
        GetGunScript get = Make("Guns").AddComponent<GetGunScript>();
        get.Pistol = guns[0];
        get.Avtomat = guns[1];
        get.Revolver = guns[2];
        // All three guns start inactive; GetGunScript only holds references to them.
        foreach (GameObject gun in guns) gun.SetActive(false);

        GameObject gc = GameController();
        // ScoreController and PlayerHealth share this object, so whenever Status finds the score
        // it also finds the lives.
        gc.AddComponent<ScoreController>();
        gc.AddComponent<PlayerHealth>();

        // Thin (0.01 deep) and worth 10; its Rigidbody has gravity off and is not kinematic.
        Solid("Target", null, 0f, 1.6f, 10f, "Target", 0.3f, new Vector3(1f, 1f, 0.01f), score: 10)
            .AddComponent<Rigidbody>().useGravity = false;
        Solid("SlowMotionTarget", null, -3f, 1.6f, 10f, "TargetSlowMotion", 0.2f, new Vector3(1f, 1f, 0.05f), true);
        Solid("OneUpTarget", null, 3f, 1.6f, 10f, "1UP_Target", 0.2f, new Vector3(1f, 1f, 0.05f)).AddComponent<Animation>();
        Vector3 piece = new Vector3(0.3f, 0.3f, 0.3f);
        // Bottle is worth 20 and Bottles 30, both scored on the parent. Bottle carries its own
        // tag, while Bottles tags its lower piece BottlesDownPoint.
        Transform bottle = Make("Bottle", null, -6f, 1.6f, 10f, "Bottle").transform;
        bottle.gameObject.AddComponent<TargetScoreCount>().ScoreCount = 20;
        Solid("BottlePiece", bottle, 0f, 0f, 0f, "Untagged", 0.4f, piece, true);
        Transform group = Make("Bottles", null, 6f, 1.6f, 10f).transform;
        group.gameObject.AddComponent<TargetScoreCount>().ScoreCount = 30;
        Solid("BottlesDown", group, 0f, -0.3f, 0f, "BottlesDownPoint", 0.4f, piece, true);
        Solid("BottlesTop", group, 0f, 0.1f, 0f, "Untagged", 0.4f, piece, true);
        Transform window = Make("Window", null, -1.5f, 3.5f, 10f).transform;
        Solid("Glass", window, 0f, 0f, 0f, "Glass", 0.4f, new Vector3(1f, 1f, 0.02f), true);
        // At z 20, 40 wide and 12 high, the wall stands behind every target at z 10. A shot within
        // x -20 to 20 and y 0 to 12 that misses the targets still meets this dust surface.
        Solid("Wall", null, 0f, 6f, 20f, "Untagged", 0.7f, new Vector3(40f, 12f, 1f));
    }
}
