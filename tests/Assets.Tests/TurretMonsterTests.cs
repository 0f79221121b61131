/*
 * Builds shore turrets, a sea monster and a three-gate boss by hand in the sea test scenes, then
 * drives them with Host.Run and Host.Step. The tests check tracking, firing, damage, effects and
 * scene changes. Turret assembles one turret and its TurretManager and serves the first three
 * tests; the monster and gate tests wire their components inline. Objects are set up while
 * inactive and switched on last, so each component starts with its fields already filled. Turret
 * damage follows attack minus defense: a 60 hit on the defense-10 turret removes 50.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Shore turrets, sea monsters, gate bosses and homing shots.</summary>
public class TurretMonsterTests : SeaTest
{
    /// <summary>A shore turret facing the player's side (-z), tagged Enemy as the turrets are, with its manager.</summary>
    TurretFire Turret(Vector3 at, bool pitch = false)
    {
        // The firing sound is registered under this path, so loading it returns a real one-second
        // clip.
        Host.RegisterAsset("Audios/Turret/XZP_attack_pao02", AudioClip.Create("pao", 44100, 1, 44100, false));
        // The tests read TurretManager.instance and its turretList, so the manager has to exist
        // before the turret starts.
        new GameObject("TurretManager").AddComponent<TurretManager>();
        var root = new GameObject("Turret_1");
        root.transform.position = at;
        // The base stays inactive until every field below is set; activating it at the end is what
        // starts its components.
        var b = Node(root, "Base");
        b.SetActive(false);
        b.tag = "Enemy";
        // Yaw 180 points the base down -z, toward where the tests place the player; the idle
        // checks expect the turret to stay at this 180.
        b.transform.eulerAngles = new Vector3(0, 180, 0);
        // The muzzle sits 3 units along the barrel; the first test expects the fire effect within
        // 1 unit of it.
        Node(b, "Barrel/spawn").transform.localPosition = new Vector3(0, 0, 3);
        b.AddComponent<BoxCollider>().size = new Vector3(3, 3, 3);
        b.AddComponent<Animator>();
        b.AddComponent<TurretAnimation>();
        var t = b.AddComponent<TurretFire>();
        // Attack 40 is what the fired BulletBase must carry, and Hp 100 with Defense 10 sets the
        // damage arithmetic. V_CanRotation comes from pitch and decides whether the barrel also
        // tilts toward the target.
        t.turretData = new TurretData { Hp = 100, Attack = 40, Defense = 10, Bullet = Shell(Host.NewPrefab("Turret/TurretBullet"), 0, null),
            FireEffect = Host.NewPrefab("Turret/TurretFire"), DieEffect = Host.NewPrefab("Turret/TurretDie"), V_CanRotation = pitch };
        // Intact, Broken and Baozha are the models the death check looks at: Broken and Baozha
        // start hidden and must be active after the killing hit.
        t.TurretBaseIntact = Node(root, "Intact");
        t.TurretBaseBroken = new GameObject("Broken");
        t.TurretBaseBroken.SetActive(false);
        t.hasBaoZhaEffect = true;
        t.baozhaEffect = new GameObject("Baozha");
        t.baozhaEffect.SetActive(false);
        b.SetActive(true);
        return t;
    }

    [Fact]
    public void AShoreTurretTracksFiresAndDiesIntoItsBrokenModel()
    {
        Enter("Haijun_jianyu");
        var t = Turret(new Vector3(0, 5, 40));
        Assert.Equal(0.71f, t.transform.Find("Barrel").forward.y, 2); // a fixed barrel is raised by its 45 degrees
        t.GetComponent<Animator>().Play("Tow_Mortar_bron");
        // The player is 60 units out in front: for a full second the turret neither turns nor
        // fires.
        player.transform.position = new Vector3(10, 0, -20);
        Host.Run(1f);
        // The turret is already listed in turretList before any target comes near.
        Assert.Contains(t.transform, TurretManager.instance.turretList);
        Assert.Empty(Object.FindObjectsOfType<BulletBase>());
        Assert.Equal(180, t.transform.eulerAngles.y, 1);

        // At (10,0,5) the player is 35 units ahead and 10 to the side. The turret turns (yaw drops
        // below 170) and switches its animator off, but does not fire within this second.
        player.transform.position = new Vector3(10, 0, 5);
        Host.Run(1f);
        Assert.Empty(Object.FindObjectsOfType<BulletBase>());
        Assert.True(t.transform.eulerAngles.y < 170);
        Assert.False(t.GetComponent<Animator>().enabled);

        // Straight ahead at z 15, 25 units off, a single shot appears within 0.3 s with attack 40,
        // type Turret and a speed between 29 and 32.
        player.transform.position = new Vector3(0, 0, 15);
        Host.Run(0.3f);
        var shot = Object.FindObjectsOfType<BulletBase>().Single();
        Assert.Equal(40, shot.myattack);
        Assert.Equal(BulletType.Turret, shot.mytype);
        Assert.InRange(shot.GetComponent<Rigidbody>().velocity.magnitude, 29f, 32f);
        Assert.True(t.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, Named("TurretFire"));
        Assert.True(Vector3.Distance(GameObject.Find("TurretFire(Clone)").transform.position, t.transform.Find("Barrel/spawn").position) < 1);
        // Exactly one more muzzle flash within the next 2.2 s bounds the refire interval.
        Host.Run(2.2f);
        Assert.Equal(2, Named("TurretFire"));

        // The first hit leaves 100 - (60 - 10) = 50. The second takes Hp past zero, removes the
        // turret from turretList and shows Broken and Baozha along with one TurretDie effect.
        Hit(t, 60);
        Assert.Equal(50, t.turretData.Hp);
        Assert.Contains(t.transform, TurretManager.instance.turretList);
        Hit(t, 60);
        Assert.DoesNotContain(t.transform, TurretManager.instance.turretList);
        Assert.Equal(1, Named("TurretDie"));
        Assert.True(t.baozhaEffect.activeSelf && t.TurretBaseBroken.activeSelf);
        // The turret object is destroyed within 0.3 s, and Unity's overloaded == then reports it
        // as null.
        Host.Run(0.3f);
        Assert.True(t == null);

        // ChangeScene loads zhangyu_01 within 2.5 s.
        TurretManager.instance.ChangeScene();
        Host.Run(2.5f);
        Assert.Equal("zhangyu_01", Application.loadedLevelName);
    }

    [Fact]
    public void APitchingTurretFollowsATargetThatRisesAboveItsBarrelTheShortWay()
    {
        Enter("Haijun_jianyu");
        var barrel = Turret(new Vector3(0, 5, 40), true).transform.Find("Barrel");
        player.transform.position = new Vector3(0, 0, 15);
        Host.Run(1f);
        // With V_CanRotation set, the barrel itself aims at the player to within a degree.
        Assert.True(Vector3.Angle(barrel.forward, player.transform.position - barrel.position) < 1);
        // Raising the player 10 units puts the target above the barrel. In each of the next 25
        // frames the error must stay under 23 degrees, so the barrel swings up the short way, and
        // it must end within a degree.
        player.transform.position = new Vector3(0, 10, 15);
        for (int i = 0; i < 25; i++)
        {
            Host.Step();
            Assert.True(Vector3.Angle(barrel.forward, player.transform.position - barrel.position) < 23);
        }
        Assert.True(Vector3.Angle(barrel.forward, player.transform.position - barrel.position) < 1);
    }

    [Fact]
    public void ATurretHoldsFireOutsideItsArcAndTakesOnlyPlayerShotsAboveItsDefense()
    {
        Enter("Haijun_jianyu");
        var t = Turret(new Vector3(0, 5, 40));
        // At (20,0,25) the player is 20 units to the side and 15 ahead, about 53 degrees off the
        // -z facing (atan(20/15)). For 3 s the turret neither fires nor turns from 180.
        player.transform.position = new Vector3(20, 0, 25);
        Host.Run(3f);
        Assert.Empty(Object.FindObjectsOfType<BulletBase>());
        Assert.Equal(180, t.transform.eulerAngles.y, 1);

        // A 60 hit from an Enemy-tagged ship changes nothing, and a 10 hit only equals the
        // defense, so Hp stays 100. A 30 hit then costs 30 - 10 = 20, leaving 80.
        Hit(t, 60, 0, new GameObject("EnemyShip") { tag = "Enemy" }.transform);
        Hit(t, 10);
        Assert.Equal(100, t.turretData.Hp);
        Hit(t, 30);
        Assert.Equal(80, t.turretData.Hp);
        Assert.Contains(t.transform, TurretManager.instance.turretList);
    }

    // ---- sea monsters, gates and homing shots ----

    [Fact]
    public void ASeaMonsterStrikesOnItsCooldownTakesShotsAndDiesIntoTheNextScene()
    {
        Enter("zhangyu_01");
        // The larger box spans z 10 to 30, so the player is inside it at z 12 and outside it at z
        // 0. The second box, centred 8 further along z, is the body the hits target.
        var go = new GameObject("haiguai");
        go.SetActive(false);
        go.transform.position = new Vector3(0, 0, 20);
        go.AddComponent<BoxCollider>().size = new Vector3(20, 10, 20);
        var body = go.AddComponent<BoxCollider>();
        body.center = new Vector3(0, 0, 8);
        var m = go.AddComponent<Monster>();
        m.isTrigger = true;
        m.Hp = 100;
        m.Attack = 50;
        m.longjuanfengEffect = Node(go, "Tornado");
        // Smoke bands are read as fractions of Hp. If the hits land in full, two 30 hits leave
        // 70/100, which falls in the first band (0.5–0.8), and then 40/100, which falls in the
        // second (0–0.5); the smoke swaps in that order.
        m.smokeInfo = new[] { new SmokeInfo { start = 0.5f, end = 0.8f }, new SmokeInfo { start = 0f, end = 0.5f } };
        m.smokeInfo[0].EffectTransform = Node(go, "SmokeSmall").transform;
        m.smokeInfo[1].EffectTransform = Node(go, "SmokeBig").transform;
        m.dieEffect = Host.NewPrefab("Effects/MonsterDie");
        // ChangeNextScene is hooked to the event here so that the monster's death moves on to the
        // next scene.
        m.ChangeSceneEvent.AddListener(m.ChangeNextScene);
        go.SetActive(true);
        // The Flyfish at z 12 must take flight (isflys set, body turned) once the player reaches
        // it.
        var fish = new GameObject("Flyfish");
        fish.transform.position = new Vector3(0, 0, 12);
        fish.AddComponent<BoxCollider>().isTrigger = true;
        var fishani = fish.AddComponent<Animator>();
        fish.AddComponent<Flyfish>().fishani = fishani;
        Host.Step();
        // After one frame with the player away, the tornado and the smoke stay hidden.
        Assert.False(m.longjuanfengEffect.activeSelf || m.smokeInfo[0].EffectTransform.gameObject.activeSelf);

        player.transform.position = new Vector3(0, 0, 12);
        Host.Run(0.1f);
        Assert.True(fishani.GetBool("isflys"));
        Assert.NotEqual(0, fish.transform.eulerAngles.y);
        Assert.True(m.longjuanfengEffect.activeSelf);
        // Each strike takes 40 Hp from the player. A second strike lands within the next 2 s, and
        // none land once the player is at z 0, which also hides the tornado.
        Assert.Equal(960, player.Hp);
        Host.Run(2f);
        Assert.Equal(920, player.Hp);
        player.transform.position = Vector3.zero;
        Host.Run(3f);
        Assert.Equal(920, player.Hp);
        Assert.False(m.longjuanfengEffect.activeSelf);

        Hit(body, 30);
        Assert.True(m.smokeInfo[0].EffectTransform.gameObject.activeSelf);
        Hit(body, 30);
        Assert.False(m.smokeInfo[0].EffectTransform.gameObject.activeSelf);
        Assert.True(m.smokeInfo[1].EffectTransform.gameObject.activeSelf);
        // Two 50 hits follow the 40 Hp left, yet only one MonsterDie effect appears; the scene
        // change then loads KLH_VR_haidichenchuan within 2.5 s.
        Hit(body, 50);
        Hit(body, 50);
        Assert.Equal(1, Named("MonsterDie"));
        Host.Run(2.5f);
        Assert.Equal("KLH_VR_haidichenchuan", Application.loadedLevelName);
    }

    [Fact]
    public void TheGatesFallInOrderWhileTheTongueFiresHomingRingsThenTheNextSceneComes()
    {
        Enter("Haijun_jianyu");
        // The homing-shot prefab is completed here: gravity off so only steering moves it, a 0.3
        // sphere to collide with, Hit_01 as its impact effect and Damping 5.
        var homing = Host.NewPrefab("Monster/GenZongBullet");
        homing.AddComponent<Rigidbody>().useGravity = false;
        homing.AddComponent<SphereCollider>().radius = 0.3f;
        var gz = homing.AddComponent<GenZongBullet>();
        gz.effectHitname = "Hit_01";
        gz.Damping = 5;

        var root = new GameObject("MonsterDoorManager");
        root.SetActive(false);
        root.transform.position = new Vector3(0, 0, 80);
        var mgr = root.AddComponent<MonsterDoorManager>();
        mgr.BaozhaEffect = Node(root, "Baozha");
        mgr.BaozhaEffect.SetActive(false);
        var tongue = mgr.shetouAttack = Node(root, "shetou");
        // The controller holds a clip named shetou_effects_attack; the manager must add a single
        // Shoot event to it at shootAnimTime 0.3.
        var attack = new AnimationClip { name = "shetou_effects_attack" };
        tongue.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { attack } };
        var spawn = Node(tongue, "spawn");
        spawn.transform.position = new Vector3(0, 5, 40);
        spawn.transform.eulerAngles = new Vector3(0, 180, 0);
        spawn.AddComponent<GenZongBulletControll>();
        var jy = tongue.AddComponent<JianYuShootControll>();
        // damage 30 is why the player's loss is checked as a multiple of 30; bulletNum_Min 4
        // matches the four shots counted after Shoot.
        jy.spawn = spawn; jy.bullet = homing; jy.damage = 30; jy.bulletNum_Min = 4; jy.bulletNum_Max = 5;
        jy.bulletStayTime = 0.2f; jy.shootAnimTime = 0.3f; jy.attackRange = 0.5f; jy.time_gap = 3;
        var doors = new MonsterDoor[3];
        mgr.Monsterdoors = new GameObject[3];
        // Three doors at z 60, 70 and 80, each with 100 Hp, start disabled so the manager decides
        // which one is live; index gives their order.
        for (int i = 0; i < 3; i++)
        {
            var d = mgr.Monsterdoors[i] = Node(root, "Door" + i);
            d.transform.position = new Vector3(0, 0, 60 + 10 * i);
            d.AddComponent<BoxCollider>().size = new Vector3(10, 10, 2);
            Node(d, "BloodLine").AddComponent<BloodLine>();
            var door = doors[i] = d.AddComponent<MonsterDoor>();
            door.enabled = false;
            door.index = i;
            door.Hp = 100;
            door.DoorGameObject = Node(d, "Mesh");
            door.DoorGameObject.AddComponent<Animator>();
            door.GuardTurrets = new[] { Node(d, "Turret") };
            door.GuardTurrets[0].SetActive(false);
            door.effect = Node(d, "Effect");
        }
        root.SetActive(true);
        Host.Step();
        // Only door 0 is live after the first frame, and a 500 hit on door 1 leaves its Hp
        // untouched, so later doors cannot be damaged out of turn.
        Assert.True(doors[0].enabled && !doors[1].enabled);
        Assert.Equal("Shoot", attack.events.Single().functionName);
        Assert.Equal(0.3f, attack.events[0].time);
        Hit(doors[1], 500);
        Assert.Equal(100, doors[1].Hp);
        Host.Run(2f);
        // Within 2 s, door 0's guard turret is shown while door 1's stays hidden, and the tongue's
        // Shoot parameter is set.
        Assert.True(doors[0].GuardTurrets[0].activeSelf && !doors[1].GuardTurrets[0].activeSelf);
        Assert.True(tongue.GetComponent<Animator>().GetBool("Shoot"));

        // Effects already on screen are counted first, so the later check sees only the four new
        // shots, each ending in either a hit effect or a miss effect.
        int splashes = Named("Hit_01") + Named("Ship_Miss_01_middle");
        // SendMessage calls Shoot the way the animation event would.
        tongue.SendMessage("Shoot");
        Assert.Equal(4, spawn.GetComponentsInChildren<GenZongBullet>().Length);
        Host.Run(2f);
        Assert.Empty(Object.FindObjectsOfType<GenZongBullet>());
        Assert.True(player.Hp < 1000 && (1000 - player.Hp) % 30 == 0);
        Assert.Equal(splashes + 4, Named("Hit_01") + Named("Ship_Miss_01_middle"));

        for (int i = 0; i < 3; i++)
        {
            Hit(doors[i], 60);
            // The doors have no defense here, so 60 of 100 leaves the blood line at 0.4. The
            // second 60 sets Die and drops the collider centre to -0.6, and one frame later the
            // next door is enabled.
            Assert.Equal(0.4f, doors[i].myline.blood, 3);
            Hit(doors[i], 60);
            Assert.True(doors[i].DoorGameObject.GetComponent<Animator>().GetBool("Die"));
            Assert.Equal(new Vector3(0, -0.6f, 0), doors[i].GetComponent<BoxCollider>().center);
            Host.Step();
            if (i < 2) Assert.True(doors[i + 1].enabled);
        }
        // After the third door, its effect and the tongue's spawn are off and the explosion is on.
        // The scene is still Haijun_jianyu at 4.5 s and becomes zhangyu_01 by 8.5 s.
        Assert.False(doors[2].effect.activeSelf || spawn.activeSelf);
        Assert.True(mgr.BaozhaEffect.activeSelf);
        Host.Run(4.5f);
        Assert.Equal("Haijun_jianyu", Application.loadedLevelName);
        Host.Run(4f);
        Assert.Equal("zhangyu_01", Application.loadedLevelName);
    }
}
