/*
 * Builds FPS scenes in code and drives them through the host's simulated frames, then checks
 * component state, live object counts and loaded level names. FpsScene.BuildFps makes the shared
 * scene and sets the player, manager and data fields the tests read. The static helpers add enemy
 * prefabs, SWS routes and waves, and a wave goes live once it is added to data._EnemyWaveData.
 * Input comes from Host key and mouse calls, and time advances through Host.Run or Host.Step.
 * BuildFps must run before At, AimAt or any use of player, because those read player._Camera.
 */
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// What an FPS scene holds (scenes and prefabs are engine assets, so they are built here): the state and fade objects,
/// the effect cache and hit-mark canvas, the player rig at the origin facing +z with its two guns, pools, spline mover
/// and ghost-head posts, the enemy manager with its wave data; and enemy prefabs, SWS routes and waves.
/// </summary>
public abstract class FpsScene : GameTest
{
    protected FPSPlayer player;
    protected FPSEnemyManager manager;
    protected FPSData data;
    /// <summary>
    /// Every clip name an enemy prefab gets. The death-clip check in the bone test picks the one
    /// name starting with dead that is playing, so the names here must stay distinct.
    /// </summary>
    protected static readonly string[] Clips =
        "attack_01 attack_02 attack_03 dead_01 dead_02 dead_03 dead_04 dead_05 idle_01 jump_01 jump_idle_01 run_01 dao_01 dao_idle_01".Split(' ');

    protected static GameObject Obj(string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Clips made here carry no curves; the tests only ever find and check them by name.
    /// </summary>
    protected static AnimationClip Clip(string name) { return new AnimationClip { name = name }; }

    /// <summary>
    /// Each clip is registered under its own name, so the name given to IsPlaying is the clip name.
    /// </summary>
    protected static Animation Anim(GameObject go, params string[] clips)
    {
        var a = go.AddComponent<Animation>();
        foreach (var c in clips) a.AddClip(Clip(c), c);
        return a;
    }

    /// <summary>
    /// Builds the scene in order: the state manager, fade overlay, effect cache and hit-mark
    /// canvas; then the effect, bullet and player-rig prefabs; then one live player copied from the
    /// rig; and last the enemy manager with FPSData on the same object. The life and power
    /// arguments become the player's LifeMax and AttackPower, 100 and 10 unless given.
    /// </summary>
    protected void BuildFps(float life = 100f, float power = 10f)
    {
        new GameObject("FPSStateManager").AddComponent<FPSStateManager>();
        var overlay = new GameObject("FPSUIManage");
        // The fade overlay starts fully transparent; the reload test expects its alpha to reach 1
        // before the level reloads.
        overlay.AddComponent<Image>().color = Color.clear;
        overlay.AddComponent<FPSUIManage>();
        var cache = new GameObject("CacheManager");
        // The pool child is made before CacheManager is added, so it already exists when that
        // component wakes.
        Player.Child(cache, "CachePool");
        cache.AddComponent<CacheManager>();
        Player.Child(new GameObject("CameraCursor"), "Canvas").AddComponent<RectTransform>();
        // Each effect prefab gets FPSDeleteEffect; the timed-wave test finds the hit mark through
        // that component.
        foreach (var e in new[] { "HurtEffect", "fps_biaoxue", "FPS_yaohen" })
            Host.NewPrefab("Prefabs/FPS/Effect/" + e).AddComponent<FPSDeleteEffect>();

        var bullet = Host.NewPrefab("FPS/Bullet");
        bullet.tag = "Bullet";
        // With gravity off, the bullet flies straight along its aim.
        bullet.AddComponent<Rigidbody>().useGravity = false;
        bullet.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        bullet.AddComponent<FPSBullet>()._ParticleSystem = bullet.AddComponent<ParticleSystem>();
        // The rig stays a prefab; only the copy made at the end of BuildFps is live.
        var rig = Host.NewPrefab("FPS/Player");
        rig.tag = "Player";
        rig.AddComponent<AudioSource>();
        rig.AddComponent<splineMove>();
        var p = rig.AddComponent<FPSPlayer>();
        p._Attribute = new PlayerAttribute { LifeMax = life, AttackPower = power };
        p._bullet = bullet;
        p._BulletEff = Host.NewPrefab("FPS/BulletEffect");
        p._BulletEff.AddComponent<FPSBulletEffect>();
        // The camera sits 1.6 m up the rig, so with the rig at the origin the eye is at (0, 1.6,
        // 0). At, the chest and the ghost posts are all placed against this height.
        var cam = Player.Child(rig, "Camera");
        cam.transform.localPosition = new Vector3(0f, 1.6f, 0f);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // One transform serves as both the damage effect's anchor and the player's camera, which
        // AimAt turns.
        cam.AddComponent<DamageEffect>().centerEyeAnchor = p._Camera = cam.transform;
        var gray = cam.AddComponent<Grayscale>();
        // Grayscale starts off; the soul test expects it to be switched on when the player dies.
        gray.enabled = false;
        p._Grayscale.Add(gray);
        p._DeathNode = Player.Child(rig, "DeathNode").transform;
        p._DeathAnimation = Player.Child(rig, "DeathAnimation");
        p._DeathAnimation.SetActive(false);
        p._GhostNode = Player.Child(rig, "GhostNode").transform;
        // Two ghost posts, 3 m and 4 m ahead at eye height, and two guns 0.3 m either side of the
        // camera. Gun 0 is on the +x side and is the one the naval tests hand to FPSNavalBattle.
        for (int i = 0; i < 2; i++)
        {
            var ghostPos = Player.Child(rig, "GhostNode/Ghost" + i);
            ghostPos.transform.localPosition = new Vector3(0f, 1.6f, 3f + i);
            p._GhostHeadPosition.Add(ghostPos.transform);
            var g = Player.Child(rig, "Camera/Gun" + i);
            g.transform.localPosition = new Vector3(i == 0 ? 0.3f : -0.3f, -0.3f, 0.5f);
            var gun = g.AddComponent<FPSOpenFire>();
            gun._Animation = g.AddComponent<Animation>();
            gun._Source = g.AddComponent<AudioSource>();
            // Bullets and muzzle effects share the Muzzle parent, so the firing test counts shots
            // by Muzzle's child count.
            gun._BulletParent = gun._EffParent = Player.Child(g, "Muzzle").transform;
            gun._EffNode = Host.NewPrefab("FPS/MuzzleFlash");
            p._FPSOpenFire.Add(gun);
        }
        // Instantiate points the copy's references to its own children, so player._Camera and the
        // guns belong to the live copy, while the bullet prefab reference is kept as it is.
        player = ((GameObject)Object.Instantiate(rig)).GetComponent<FPSPlayer>();
        manager = new GameObject("FPSEnemyManager").AddComponent<FPSEnemyManager>();
        // FPSData shares the manager's object; waves added to data._EnemyWaveData are what the
        // manager spawns.
        data = manager.gameObject.AddComponent<FPSData>();
    }

    /// <summary>An enemy prefab with the clips EnemyBase names, a spline mover, an arm, and hit boxes named after the bones.</summary>
    protected static T Enemy<T>(string name, float life, float power) where T : EnemyBase
    {
        var go = Host.NewPrefab("FPS/" + name);
        var e = go.AddComponent<T>();
        e._Animation = Anim(go, Clips);
        e._splineMove = go.AddComponent<splineMove>();
        e._Arms = Player.Child(go, "Arm").transform;
        // An attack interval of 1 s, move speed 5 and jump speed 10; the timed-wave test's timings
        // rest on these values.
        e._Attribute = new EnemyAttribute { LifeMax = life, AttackPower = power, AttackInterval = 1f, MoveSpeed = 5f, JumpSpeed = 10f, _MoveAnimation = Clip("run_01") };
        // Three attack skills, attack_01 to attack_03, each with a window from 0.1 to 0.3.
        for (int i = 1; i <= 3; i++) e._SkillAnimation.Add(new SkillAnimation { _Animetion = Clip("attack_0" + i), _StartTime = 0.1f, _EndTime = 0.3f });
        return e;
    }

    /// <summary>A child hit box carrying T.</summary>
    protected static T Box<T>(Component parent, string name, Vector3 local) where T : Component
    {
        var go = Player.Child(parent.gameObject, name);
        go.transform.localPosition = local;
        // The collider keeps its default size, so tests set localScale on the box to widen it.
        go.AddComponent<BoxCollider>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Makes an SWS path whose waypoints are children P0, P1 and so on, placed at the points in the
    /// given order.
    /// </summary>
    protected static PathManager Route(string name, params Vector3[] points)
    {
        var go = new GameObject(name);
        var path = go.AddComponent<PathManager>();
        path.waypoints = points.Select((p, i) => Player.Child(go, "P" + i).transform).ToArray();
        // Children are created first and then moved to world positions, so the points are world
        // coordinates.
        for (int i = 0; i < points.Length; i++) path.waypoints[i].position = points[i];
        return path;
    }

    protected static EnemyWaveData Wave(EnemyWaveState state, int id, params EnemyBase[] enemies)
    {
        var wave = new EnemyWaveData { EnemyWaveState = state, WaveID = id };
        // Each enemy becomes one birth entry, so passing the same enemy twice spawns two copies,
        // as the killing-wave test does.
        foreach (var e in enemies) wave._EnemyBirthData.Add(new EnemyBirthData { EnemyObj = e.gameObject });
        return wave;
    }

    protected static EnemyWaveData Along(EnemyWaveData wave, params PathManager[] routes)
    {
        // Every birth entry in the wave gets all the routes in the given order, for example a jump
        // route and then a walk route.
        foreach (var b in wave._EnemyBirthData) b.RouteData.AddRange(routes.Select(r => new RouteData { RouteObj = r }));
        return wave;
    }

    /// <summary>
    /// The empty counts the tests expect after cleanup rely on prefabs from Host.NewPrefab not
    /// being found here.
    /// </summary>
    protected static T[] Live<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

    /// <summary>A point 6.3 m from the player's eye, turned by deg from straight ahead: where a bullet's step lands inside a 1 m box.</summary>
    protected Vector3 At(float deg) { return player._Camera.position + Quaternion.Euler(0f, deg, 0f) * Vector3.forward * 6.3f; }

    /// <summary>
    /// Sets the camera's world yaw, so AimAt(d) points the eye straight at At(d).
    /// </summary>
    protected void AimAt(float deg) { player._Camera.rotation = Quaternion.Euler(0f, deg, 0f); }

    /// <summary>
    /// Holds the button for a single step, then gives the shot half a second to land.
    /// </summary>
    protected static void Click()
    {
        Host.SetMouseButton(0, true);
        Host.Step();
        Host.SetMouseButton(0, false);
        Host.Run(0.5f);
    }
}

public class FPSTests : FpsScene
{
    /// <summary>
    /// Gun 0 fires first and the guns then alternate, as the Muzzle counts show: 1 and 0 after 0.3
    /// s, and 2 and 2 after a full second of holding the joystick button. The first bullet goes
    /// straight ahead into the chest at z 6, which has a 2 m box at eye height.
    /// </summary>
    [Fact]
    public void PlayerFiresItsGunsInTurnAtItsRateAndABulletOpensTheChest()
    {
        BuildFps();
        var collector = new GameObject("Whale").AddComponent<FPSWhalePlayer>();
        collector._GoldPos = Obj("GoldPos", new Vector3(0f, 1f, 1f)).transform;
        var chest = Obj("Chest", new Vector3(0f, 1.6f, 6f));
        chest.AddComponent<BoxCollider>().size = Vector3.one * 2f;
        var box = chest.AddComponent<FPSBox>();
        box._Animation = chest.AddComponent<Animation>();
        box._GoldParent = chest.transform;
        box._GoldNode = Host.NewPrefab("FPS/Gold");
        var gold = box._GoldNode.AddComponent<FPSGoldFly>();
        gold._Transform = box._GoldNode.transform;
        gold._GoldTransform = Player.Child(box._GoldNode, "Coin").transform;
        // One step lets the chest and the gold collector wake before any shot.
        Host.Step();

        Host.SetKey(KeyCode.Joystick1Button5, true);
        Host.Run(0.3f);
        Assert.Equal(new[] { 1, 0 }, player._FPSOpenFire.Select(g => g._EffParent.childCount));
        Assert.True(box._Animation.IsPlaying("open"));
        Assert.False(box._Collider.enabled);
        // The opened chest has spawned twenty gold pieces; all of them are gone 3 s later.
        Assert.Equal(20, Live<FPSGoldFly>().Length);
        Assert.Single(Live<FPSBulletEffect>());
        Host.Run(0.7f);
        Host.SetKey(KeyCode.Joystick1Button5, false);
        Assert.Equal(new[] { 2, 2 }, player._FPSOpenFire.Select(g => g._EffParent.childCount));
        Host.SetMouseButton(0, true);
        Host.Run(1f);
        // With the mouse held for a second the total stays at four, while the single click after
        // release adds one to gun 0.
        Assert.Equal(4, player._FPSOpenFire.Sum(g => g._EffParent.childCount));
        Host.SetMouseButton(0, false);
        Host.Step();
        Click();
        Assert.Equal(new[] { 3, 2 }, player._FPSOpenFire.Select(g => g._EffParent.childCount));

        Host.Run(3f);
        Assert.Empty(Live<FPSGoldFly>());
        Assert.Empty(Live<FPSBullet>());
        Assert.Empty(Live<FPSBulletEffect>());
        // After cleanup, all 15 bullets and 15 hit effects are back in the player's pools.
        Assert.Equal(15, player._ClipBullet.Count);
        Assert.Equal(15, player._BulletEffect.Count);
    }

    /// <summary>
    /// Boots into the naval scene and rebuilds the FPS scene in it. The ships stand at ±20°,
    /// CheckStart straight ahead, and each at the 6.3 m distance At gives.
    /// </summary>
    [Fact]
    public void HittingCheckStartMakesTheShipsFireAndSinkingThemAllGoesToTheNextScene()
    {
        Boot();
        GameSceneManager.GetInstance().GoToSceneByName("FPS_Mingyuzhilun");
        Host.Run(2.5f);
        BuildFps();
        // The player script is disabled, so only FPSNavalBattle answers the fire key.
        player.enabled = false;
        var naval = player.gameObject.AddComponent<FPSNavalBattle>();
        naval._Camera = player._Camera;
        naval._FPSOpenFire = player._FPSOpenFire[0];
        naval._Attribute.LifeMax = 100f;
        naval._Attribute.AttackPower = 50f;
        var check = new GameObject("CheckManager").AddComponent<CheckManager>();
        var shell = Host.NewPrefab("FPS/Shell");
        shell.AddComponent<Rigidbody>();
        shell.AddComponent<FPSShell>();
        foreach (float deg in new[] { -20f, 20f })
        {
            var ship = Obj("Ship", At(deg)).AddComponent<BoxCollider>().gameObject.AddComponent<FPSWarShip>();
            ship._Shell = shell;
            ship._FirePoint = Player.Child(ship.gameObject, "FirePoint").transform;
            ship._FirePoint.localPosition = Vector3.forward;
            check._FPSWarShipList.Add(ship);
        }
        var ships = check._FPSWarShipList.ToArray();
        var start = Obj("CheckStart", At(0f)).AddComponent<BoxCollider>().gameObject.AddComponent<CheckStart>();
        Host.Run(0.2f);

        // Each shot aims, presses the key for one step and waits half a second.
        System.Action<float> shoot = deg =>
        {
            AimAt(deg);
            Press(KeyCode.JoystickButton3);
            Host.Run(0.5f);
        };
        // Hitting CheckStart destroys it and starts the check, and both ships fire one shell each.
        shoot(0f);
        Assert.True(start == null);
        Assert.Equal(CheckState.START, check._CheckState);
        Assert.Equal(2, Live<FPSShell>().Length);
        // Two hits on the ship at -20° remove it from the check's list. The last ship needs two as
        // well: after one hit the scene is unchanged, and after the second the check ends and
        // Ending loads 2.5 s later.
        shoot(-20f);
        shoot(-20f);
        Assert.Equal(new[] { ships[1] }, check._FPSWarShipList);
        shoot(20f);
        Assert.Equal("FPS_Mingyuzhilun", Application.loadedLevelName);
        shoot(20f);
        Assert.Equal(CheckState.END, check._CheckState);
        Host.Run(2.5f);
        Assert.Equal("Ending", Application.loadedLevelName);
    }

    /// <summary>
    /// The wave has time 1, so nothing spawns at 1.0 s and one corpse is live by 1.1 s. It comes
    /// through a portal at the jump route's first point, idles in the air at 1.6 s, runs at 1.9 s,
    /// and by 2.3 s is in battle at the walk route's end (0, 0, 4) facing -z toward the player.
    /// </summary>
    [Fact]
    public void ATimedWaveComesThroughAPortalWalksItsRoutesAndAttacksOnItsInterval()
    {
        BuildFps();
        var jump = Route("Corpse_1_2_a", new Vector3(0f, 0f, 8f), new Vector3(0f, 0f, 6f));
        var walk = Route("Corpse_2_3_a", new Vector3(0f, 0f, 5f), new Vector3(0f, 0f, 4f));
        var wave = Along(Wave(EnemyWaveState.TIME, 1, Enemy<EnemyCorpse>("Corpse", 10f, 10f)), jump, walk);
        wave.Time = 1f;
        data._EnemyWaveData.Add(wave);
        // Registers the portal prefab; its clone is found by name at the first waypoint.
        Host.NewPrefab(EnemyBase._PortalsEffects);
        Host.Run(1f);
        Assert.Empty(Live<EnemyCorpse>());
        Host.Run(0.1f);
        var corpse = Live<EnemyCorpse>().Single();
        Assert.Equal(jump.waypoints[0].position, GameObject.Find("FPS_Kuluo_chuansong(Clone)").transform.position);
        // A timed wave leaves the list once it has spawned.
        Assert.Empty(data._EnemyWaveData);
        Host.Run(0.5f);
        Assert.True(corpse._Animation.IsPlaying("jump_idle_01"));
        Host.Run(0.3f);
        Assert.True(corpse._Animation.IsPlaying("run_01"));
        Assert.Equal(EnemyState.WAYFINDING, corpse._EnemyState);
        Host.Run(0.4f);
        Assert.Equal(EnemyState.BATTLE, corpse._EnemyState);
        Assert.Equal(walk.waypoints[1].position, corpse.transform.position);
        Assert.True(Vector3.Angle(Vector3.back, corpse.transform.forward) < 1f);

        // Power 10 against life 100 leaves 90 after the first attack and 80 after the next. The
        // hit mark goes onto the Canvas and is deactivated within 1.2 s.
        Host.Run(1.4f);
        Assert.Equal(90f, player._Attribute.LifeMix);
        var mark = Live<FPSDeleteEffect>().Single().gameObject;
        Assert.Equal("Canvas", mark.transform.parent.name);
        Host.Run(1.2f);
        Assert.False(mark.activeSelf);
        Assert.Equal(80f, player._Attribute.LifeMix);
    }

    /// <summary>
    /// The route names go to SetJumpData. After 1.5 s the player stands at the jump route's end (0,
    /// 0, 5), and 3 s later at the land route's first point (0, 0, 10).
    /// </summary>
    [Fact]
    public void TheNavalBattleJumpsAlongItsPathAndMovesOnToTheNextAfterThreeSeconds()
    {
        BuildFps();
        var naval = player.gameObject.AddComponent<FPSNavalBattle>();
        naval._Camera = player._Camera;
        naval._FPSOpenFire = player._FPSOpenFire[0];
        var jump = Route("NavalJump", new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 5f));
        var land = Route("NavalLand", new Vector3(0f, 0f, 10f));
        Host.Step();

        naval.SetJumpData("NavalJump", "NavalLand");
        Host.Run(1.5f);
        Assert.Equal(jump.waypoints[1].position, player.transform.position);
        Host.Run(3f);
        Assert.Equal(land.waypoints[0].position, player.transform.position);
    }

    /// <summary>
    /// Four targets sit at -30°, -10°, 10° and 30°, one click each. The NPC box disables its
    /// collider and plays dao_idle_01. The soul plays dead_01. The shell is destroyed at once.
    /// </summary>
    [Fact]
    public void BulletsDispatchToTheTargetTheyHit()
    {
        BuildFps();
        // These are instantiated so they are live objects, not prefabs.
        var npc = Object.Instantiate(Enemy<EnemyCorpse>("Npc", 10f, 10f));
        var npcBox = Box<FPSNPCBox>(npc, "NPCBox", Vector3.zero);
        npcBox._EnemyCorpse = npc;
        var soul = Object.Instantiate(Enemy<EnemySoul>("Soul", 10f, 10f));
        Box<EnemySoulBox>(soul, "SoulBox", Vector3.zero)._Soul = soul;
        var bone = Object.Instantiate(Enemy<EnemyCorpse>("Corpse", 10f, 10f));
        var body = Box<FPSHumanSkeletonBOX>(bone, "Body", Vector3.zero);
        body._EnemyBase = bone;
        // The body box sits at the enemy's origin and At puts that at eye height, so the shot hits
        // its centre: offset (0, 0), which the bone test maps to dead_02.
        body.transform.localScale = new Vector3(2f, 4f, 1f);
        var shell = Obj("Shell", At(30f)).AddComponent<BoxCollider>().gameObject.AddComponent<FPSShell>();
        npc.transform.position = At(-30f);
        soul.transform.position = At(-10f);
        bone.transform.position = At(10f);
        Host.Run(0.2f);

        AimAt(-30f);
        Click();
        Assert.False(npcBox.GetComponent<BoxCollider>().enabled);
        Assert.Equal(EnemyState.DEATH, npc._EnemyState);
        Assert.True(npc._Animation.IsPlaying("dao_idle_01"));
        AimAt(-10f);
        Click();
        Assert.Equal(EnemyState.DEATH, soul._EnemyState);
        Assert.True(soul._Animation.IsPlaying("dead_01"));
        AimAt(10f);
        Click();
        Assert.True(bone._Animation.IsPlaying("dead_02"));
        AimAt(30f);
        Click();
        Assert.True(shell == null);
        Host.Run(1f);
        // A second later the soul and the skeleton are destroyed, while the NPC stays. Two hurt
        // effects are left in the scene.
        Assert.True(soul == null && bone == null);
        Assert.True(npc != null);
        Assert.Equal(2, Live<Transform>().Count(t => t.name == "kuloubing_hurt(Clone)"));
    }

    /// <summary>
    /// The level is loaded and stepped before the SceneLoaded handler is attached, so only the
    /// reload counts. With life 15 and soul power 10, life is 5 after 2 s and the player is dead by
    /// 3.5 s, at -5. The overlay is opaque by 10 s, and the level reloads and the player is gone by
    /// 10.5 s.
    /// </summary>
    [Fact]
    public void SoulAttacksTakeThePlayersLifeAndAtZeroTheLevelReloads()
    {
        string loaded = null;
        Application.LoadLevel("KLH_VR_FPS");
        Host.Step();
        Host.SceneLoaded += n => loaded = n;
        BuildFps(15f);
        var soul = Enemy<EnemySoul>("Soul", 10f, 10f);
        Box<EnemySoulBox>(soul, "SoulBox", Vector3.zero)._Soul = soul;
        var wave = Along(Wave(EnemyWaveState.TIME, 1, soul), Route("Soul_1_1_a", new Vector3(0f, 3f, 8f), new Vector3(0f, 3f, 6f)));
        // An attack interval of 2 s puts the second hit between 2 s and 3.5 s.
        wave.AttackInterval = 2f;
        data._EnemyWaveData.Add(wave);
        Host.Run(2f);
        Assert.Equal(5f, player._Attribute.LifeMix);
        soul = Live<EnemySoul>().Single();
        Assert.Equal(GhostHeadMoverState.ATTACK, soul._State);
        Assert.True(Vector3.Distance(soul.transform.position, player.transform.position) < 5f);

        Host.Run(1.5f);
        Assert.Equal(FPSState.DEATH, FPSStateManager.Instance._State);
        Assert.True(player._Grayscale[0].enabled);
        Assert.True(player._DeathAnimation.activeSelf);
        // On death every gun object is deactivated, along with the grayscale and the death
        // animation.
        Assert.All(player._FPSOpenFire, g => Assert.False(g.gameObject.activeSelf));
        Host.Run(5f);
        Assert.Equal(-5f, player._Attribute.LifeMix);
        Assert.Null(loaded);
        Host.Run(1.5f);
        Assert.Equal(1f, FPSUIManage.GetInstance().GetComponent<Image>().color.a);
        Assert.Null(loaded);
        Host.Run(0.5f);
        Assert.Equal("KLH_VR_FPS", loaded);
        Assert.True(player == null);
    }

    /// <summary>
    /// Life 20 against power 10 means the first hit leaves an enemy wayfinding and the second kills
    /// it. The first six copies are shot at offsets from the body box centre (enemy position plus
    /// (0, 1, 0)), and the seventh through the calf site. Expected pairs: (0,0) dead_02, (0,1)
    /// dead_01, (1,1) dead_03, (-1,1) dead_04, (0,-1) dead_05, (-1,0) dead_04, calf dead_05.
    /// </summary>
    [Fact]
    public void TheBoneHitPicksTheDeathClipAndTheBodyGoesWhenItEnds()
    {
        BuildFps();
        var prefab = Enemy<EnemyCorpse>("Corpse", 20f, 10f);
        var body = Box<FPSHumanSkeletonBOX>(prefab, "Body", new Vector3(0f, 1f, 0f));
        body.transform.localScale = new Vector3(2f, 4f, 1f);
        body._EnemyBase = prefab;
        Box<FPSEenmyInjuredSites>(prefab, "Bip001 L Calf", Vector3.zero)._EnemyBase = prefab;
        var hits = new[] { new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(-1f, 1f), new Vector2(0f, -1f), new Vector2(-1f, 0f) };
        var clips = new[] { "dead_02", "dead_01", "dead_03", "dead_04", "dead_05", "dead_04", "dead_05" };
        // One copy per expected clip. They all overlap at the origin, which is fine because setpos
        // is called directly rather than shot.
        var all = clips.Select(c => Object.Instantiate(prefab)).ToArray();
        Host.Step();
        for (int i = 0; i < all.Length; i++)
            for (int shot = 0; shot < 2; shot++)
            {
                if (i < hits.Length) all[i].GetComponentInChildren<FPSHumanSkeletonBOX>().setpos(all[i].transform.position + new Vector3(hits[i].x, 1f + hits[i].y, 0f));
                else all[i].GetComponentInChildren<FPSEenmyInjuredSites>().DeleteEnemy();
                Assert.Equal(shot == 0 ? EnemyState.WAYFINDING : EnemyState.DEATH, all[i]._EnemyState);
            }
        Assert.Equal(clips, all.Select(e => Clips.Single(c => c.StartsWith("dead") && e._Animation.IsPlaying(c))));
        // Each body is destroyed within 1.1 s of its death clip starting.
        Host.Run(1.1f);
        Assert.All(all, e => Assert.True(e == null));
    }

    /// <summary>
    /// A KILLING wave's WaveType names the wave it follows. next names 1, so it spawns once both of
    /// wave 1's corpses are dead. other names 2, whose enemy still lives, so it waits. The record
    /// list then holds only wave 2.
    /// </summary>
    [Fact]
    public void KillingWavesFollowTheWaveTheyNameAndCallWavesComeEachTimeTheyAreCalled()
    {
        BuildFps();
        var corpse = Enemy<EnemyCorpse>("Corpse", 10f, 10f);
        var first = Wave(EnemyWaveState.TIME, 1, corpse, corpse);
        var other = Wave(EnemyWaveState.KILLING, 3, corpse);
        other.WaveType = 2;
        var next = Wave(EnemyWaveState.KILLING, 2, corpse);
        next.WaveType = 1;
        var call = Wave(EnemyWaveState.CALL, 9, corpse);
        data._EnemyWaveData.AddRange(new[] { first, other, next, call });
        Host.Run(0.1f);
        var wave1 = Live<EnemyCorpse>();
        Assert.Equal(2, wave1.Length);
        wave1[0].DeleteEnemy("Bip001 Head");
        Host.Run(0.2f);
        Assert.Contains(next, data._EnemyWaveData);
        wave1[1].DeleteEnemy("Bip001 Head");
        Host.Run(0.2f);
        Assert.Equal(new[] { other, call }, data._EnemyWaveData);
        Assert.Equal(2, manager._RecordList.Single().WaveID);
        // Each CallEnemy(9) adds another record, and the call wave stays in the list for later
        // calls.
        data.CallEnemy(9);
        data.CallEnemy(9);
        Assert.Equal(new[] { 2, 9, 9 }, manager._RecordList.Select(r => r.WaveID));
        Assert.Contains(call, data._EnemyWaveData);
    }
}
