/*
 * Builds the sea-scene fixtures that the ship tests share. Enter boots the first scene, changes to
 * the target scene through GameSceneManager, then registers the prefabs and scene objects that the
 * ship's scripts load by path. BuildShip creates the player ship inactive, attaches its children
 * and components, then activates it so its scripts wake with everything present. It fills the
 * ship, move and head fields that tests read. Init does the same for a single scene script. Tests
 * call Enter first, then BuildShip and Init as they need.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>A sea scene as the engine would load it: the pool, bomb list, hurt flash and the player ship with the
/// children, rig and part prefabs its scripts look up. The game's own scripts do the rest.</summary>
public abstract class ShipScene : GameTest
{
    /// <summary>
    /// Set by BuildShip; null until it has run.
    /// </summary>
    protected PlayerBattle_ship ship;
    protected PlayerShipMove move;
    /// <summary>
    /// The ship's VR centre transform, which Look turns.
    /// </summary>
    protected Transform head;

    protected static GameObject Node(GameObject root, string path) { return Player.Child(root, path); }

    /// <summary>Boots until the tables are loaded and goes to the scene through GameSceneManager, so its table row is
    /// the current one.</summary>
    protected void Enter(string scene)
    {
        Player.BuildFirstScene();
        Host.Run(2f);
        GameSceneManager.GetInstance().GoToSceneByName(scene);
        Host.Run(2.5f);
        // Prefabs reads LocalData.SeaManDataArray for NPC model names, so it must run after the
        // boot has loaded the tables.
        Prefabs();
        Furnish();
    }

    /// <summary>The scene objects around the ship: the pool, the bomb list and the hurt flash.</summary>
    protected static void Furnish()
    {
        var cache = new GameObject("CacheManager");
        // CachePool exists before CacheManager is added, so the child is already there when the
        // manager wakes.
        Node(cache, "CachePool");
        cache.AddComponent<CacheManager>();
        new GameObject("BombManager").AddComponent<BombManager>();
        var flash = new GameObject("FlashRed");
        // Image goes on before FlashRed, so it is present when FlashRed wakes.
        flash.AddComponent<Image>();
        flash.AddComponent<FlashRed>();
    }

    static void Prefabs()
    {
        var rig = Host.NewPrefab("DeviceCamera/Oculus/OVRCameraRigShip");
        var eye = Node(rig, "TrackingSpace/CenterEyeAnchor/Camera");
        // The eye camera is tagged MainCamera so that lookups by that tag can reach it. Grayscale
        // starts disabled.
        eye.tag = "MainCamera";
        eye.AddComponent<Camera>();
        eye.AddComponent<Grayscale>().enabled = false;
        rig.AddComponent<CarmeraFollow>().offsetfollow = new Vector3(0, 5, -10);
        // One set of fight prefabs for each suffix 00, 01 and 02, each with the children and
        // components that the ship's scripts look up by path.
        foreach (var n in new[] { "00", "01", "02" })
        {
            var ct = Host.NewPrefab("Ship/Prefabs/CT_" + n + "_fight");
            foreach (var p in new[] { "Ship_PJP_L", "Ship_PJP_R", "Ship_XZP_R", "Ship_XZP_L", "Ship_LD/Props_Thearrowattack_LD", "Ship_XZP_R/R", "Ship_XZP_L/L", "Char/1", "Char/2" })
                Node(ct, p);
            Node(ct, "Camera").transform.localPosition = new Vector3(0, 4, -6);
            Node(ct, "Ship_LD").transform.localPosition = new Vector3(0, 7, 2);
            Node(ct, "Hero_JK_dead_01").AddComponent<Animation>();
            Node(ct, "jiantou").AddComponent<TaskInstructions>();
            Node(ct, "time").AddComponent<TextMesh>();
            Node(ct, "chuanduo").AddComponent<Animator>();
            var cxp = Host.NewPrefab("Ship/Prefabs/CXP_" + n + "_fight");
            // Four cannon mount points per side, X_0 to X_3 under L and R.
            for (int i = 0; i < 4; i++) { Node(cxp, "L/X_" + i); Node(cxp, "R/X_" + i); }
            Node(cxp, "Mesh/L");
            Node(cxp, "Mesh/R");
            Node(cxp, "CDUI/CD_left").AddComponent<Image>();
            Node(cxp, "CDUI/CD_right").AddComponent<Image>();
        }
        // The show models for refit views each get a Standard-shader material under Mesh and an
        // Animator on chuanduo.
        foreach (var show in new[] { "CT_00", "CT_01", "CF_01", "CXP_01", "CSP_01" })
        {
            var model = Host.NewPrefab("Ship/Prefabs/" + show + "_show");
            Node(model, "Mesh").AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            Node(model, "chuanduo").AddComponent<Animator>();
        }
        var ld = Host.NewPrefab("Ship/Prefabs/LD_01_fight");
        Node(ld, "Point");
        Node(ld, "CDUI/CD").AddComponent<Image>();
        foreach (var n in new[] { "01", "02" })
        {
            var pjp = Host.NewPrefab("Ship/Prefabs/PJP_" + n + "_fight");
            Node(pjp, "Base/Barrel/spawn");
            pjp.AddComponent<EquitShowHide>().mymaterial = new Material(Shader.Find("Dissolve"));
        }
        // These six bullets share the Bullet_CXP tag and a BulletBase. Bullet_CSP_01 below is
        // instead a kinematic trigger with its own tag.
        foreach (var name in new[] { "Bullet_CXP_01", "Bullet_CXP_02", "Bullet_ZP_01", "Bullet_LD_01", "Bullet_PJP_01", "Bullet_PJP_02" })
            Bullet(name, "Bullet_CXP").AddComponent<BulletBase>().effectHitname = "Hit_01";
        var csp = Bullet("Bullet_CSP_01", "Bullet_CSP");
        csp.GetComponent<Rigidbody>().isKinematic = true;
        csp.GetComponent<BoxCollider>().isTrigger = true;
        csp.AddComponent<Bullet_CSP>().effectHitname = "Hit_01";
        // Bullet_HYT_01 is untagged and carries BombBoxItem rather than BulletBase.
        Bullet("Bullet_HYT_01", "Untagged").AddComponent<BombBoxItem>();
        foreach (var id in new[] { 1, 2 })
        {
            // The NPC prefab names come from table rows 1 and 2, so this needs the loaded tables.
            var npc = Host.NewPrefab("NEW_NPC/" + LocalData.SeaManDataArray[id].modelname);
            npc.AddComponent<Animator>();
            Node(npc, "TiShi 1/TiShi_Canvas");
            Node(npc, "TiShi 1/Tishitubiao").AddComponent<Animator>();
            npc.AddComponent<BoxCollider>();
            npc.AddComponent<Assets.Scripts.Chat.Chat_NPC>();
        }
    }

    static GameObject Bullet(string name, string tag)
    {
        // Every bullet prefab gets a Rigidbody and a half-unit box collider, then its tag.
        var b = Host.NewPrefab("Ship/Bullet/" + name);
        b.tag = tag;
        b.AddComponent<Rigidbody>();
        b.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        return b;
    }

    /// <summary>The player ship "Ship_1_Player", built inactive as a scene object is, then woken.</summary>
    protected void BuildShip(PlayerType type = PlayerType.PlayerShipWar)
    {
        var go = new GameObject("Ship_1_Player");
        // The ship stays inactive until every part is attached, so the scripts' Awake and OnEnable
        // see the whole ship.
        go.SetActive(false);
        go.tag = "Player";
        go.AddComponent<AudioSource>();
        go.AddComponent<Rigidbody>().useGravity = false;
        var box = go.AddComponent<BoxCollider>();
        // The collider sits 3.4 units up and is 1.5 × 6.5 × 6 in size.
        box.center = new Vector3(0, 3.4f, 0);
        box.size = new Vector3(1.5f, 6.5f, 6);
        Node(go, "Ship_1_box").AddComponent<Animation>();
        Node(go, "Ship_1_box/Ship_CXP").transform.localPosition = new Vector3(0, 3, 0);
        foreach (var p in new[] { "Ship_1_box/Taril_position", "Ship_1_box/Ship_CT", "Ship_1_box/Ship_CF", "Ship_1_box/Ship_CSP", "Ship_1_box/Front",
            "Ship_1_box/Ship_HYT/Props_huoyaotong_range/P0/Show", "Ship_1_box/Ship_HYT/Props_huoyaotong_range/P1/Show",
            "attack FM_CX/Ship_Range_R", "attack FM_CX/Ship_Range_L", "attack FM_CSP/Ship_Range_S", "PJP_range",
            "attack FM_CX/Props_Thearrowattack_CXP_L", "attack FM_CX/Props_Thearrowattack_CXP_R" })
            Node(go, p);
        move = go.AddComponent<PlayerShipMove>();
        ship = go.AddComponent<PlayerBattle_ship>();
        ship.playertype = type;
        ship.Smokes = Enumerable.Range(0, 3).Select(i => Node(go, "Smoke" + i).transform).ToArray();
        ship.TaskDes = Node(go, "TaskDes");
        ship.TaskDes.AddComponent<TalkLook>().mytest = ship.TaskDes.AddComponent<TextMesh>();
        // Activation wakes every added script together.
        go.SetActive(true);
        // VRCentertra is read only after activation, so whatever the ship's scripts set on waking
        // is in place.
        head = ship.VRCentertra;
    }

    /// <summary>A scene script, its inspector fields set before it wakes.</summary>
    protected static T Init<T>(System.Action<T> setup = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        // The object is inactive while setup runs, so fields such as target are set before the
        // script's Awake.
        go.SetActive(false);
        var init = go.AddComponent<T>();
        if (setup != null) setup(init);
        go.SetActive(true);
        return init;
    }

    /// <summary>A press and release, one frame each.</summary>
    protected static void Tap(KeyCode key) { Press(key); Host.Step(); }

    /// <summary>Turns the head to a yaw and pitch, as the headset would.</summary>
    protected void Look(float yaw, float pitch = 0f) { head.localEulerAngles = new Vector3(pitch, yaw, 0); }
}
