using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A sea scene for the enemies' tests: a plain player ship, the pool, hurt flash and screen fade, and the
/// player's shots. The game's own scripts do the rest.</summary>
public abstract class SeaTest : GameTest
{
    protected PlayerBattle_ship player;

    protected static GameObject Node(GameObject root, string path) { return Player.Child(root, path); }
    protected static int Named(string part) { return Object.FindObjectsOfType<Transform>().Count(t => t.name.Contains(part)); }

    /// <summary>Goes to the scene through GameSceneManager (its table row becomes current) and builds what a sea scene
    /// holds: pool, hurt flash, screen fade, the prefabs the enemies load, and a plain player ship at the origin.</summary>
    protected void Enter(string scene)
    {
        Boot();
        GameSceneManager.GetInstance().GoToSceneByName(scene);
        Host.Run(2.5f);
        Random.InitState(7);
        Node(new GameObject("CacheManager"), "CachePool").transform.parent.gameObject.AddComponent<CacheManager>();
        new GameObject("FlashRed").AddComponent<Image>().gameObject.AddComponent<FlashRed>();
        new GameObject("FadeInOut").AddComponent<MeshRenderer>().gameObject.AddComponent<FadeInOut>();
        Host.NewPrefab("UI/Blood/BloodLine").AddComponent<BloodLine>();
        var prize = Host.NewPrefab("Ship/PrizeItems/EquitPrize_weapon");
        prize.AddComponent<PrizeItemEffect>();
        Node(prize, "RayCollider").AddComponent<RayFocus>();
        Shell(Host.NewPrefab("Ship/Bullet/Bullet_CXP_01"), 0, null);
        Shell(Host.NewPrefab("Ship/Bullet/Bullet_ZP_01"), 0, null);
        Host.NewPrefab("Ship/Bullet/Bullet_CSP_01").AddComponent<BoxCollider>().gameObject.AddComponent<Bullet_CSP>();
        Node(Host.NewPrefab("DeviceCamera/Oculus/OVRCameraRigShip"), "TrackingSpace/CenterEyeAnchor");

        var go = new GameObject("Ship_1_Player") { tag = "Player" };
        go.SetActive(false);
        go.AddComponent<AudioSource>();
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<BoxCollider>().size = new Vector3(6, 6, 6);
        Node(go, "Ship_1_box").AddComponent<Animation>();
        foreach (var p in new[] { "Ship_1_box/Taril_position", "attack FM_CX/Ship_Range_R", "attack FM_CX/Ship_Range_L", "attack FM_CSP/Ship_Range_S", "PJP_range" })
            Node(go, p);
        go.AddComponent<PlayerShipMove>().playermovetype = PlayerMoveType.Stay;
        player = go.AddComponent<PlayerBattle_ship>();
        player.Hp = 1000;
        player.defense = 10;
        player.Smokes = new[] { 0, 1, 2 }.Select(i => Node(go, "Smoke" + i).transform).ToArray();
        player.timerTextMesh = go.AddComponent<TextMesh>();
        player.TaskDes = Node(go, "TaskDes");
        player.TaskDes.AddComponent<TalkLook>().mytest = player.TaskDes.AddComponent<TextMesh>();
        go.SetActive(true);
    }

    /// <summary>A cannonball as the ships fire it: tagged, with a body, a box and BulletBase.</summary>
    protected static GameObject Shell(GameObject go, int attack, Transform from, int equitid = 0)
    {
        go.tag = "Bullet_CXP";
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<BoxCollider>();
        var b = go.AddComponent<BulletBase>();
        b.effectHitname = "Hit_01";
        b.myattack = attack;
        b.equitid = equitid;
        b.ship = from;
        return go;
    }

    /// <summary>A player shot arriving at the target: a cannonball, or with bow set the bow gun's trigger shot.</summary>
    protected void Hit(Component target, int attack, int equitid = 0, Transform from = null, bool bow = false)
    {
        var shot = new GameObject("shot");
        shot.SetActive(false);
        if (bow)
        {
            shot.tag = "Bullet_CSP";
            shot.AddComponent<BoxCollider>().isTrigger = true;
            var b = shot.AddComponent<Bullet_CSP>();
            b.ship = player.transform;
            b.myattack = attack;
        }
        else Shell(shot, attack, from ?? player.transform, equitid);
        var box = target as Collider;
        shot.transform.position = box != null ? box.bounds.center : target.transform.position;
        shot.SetActive(true);
        Host.Run(0.06f);
    }
}
