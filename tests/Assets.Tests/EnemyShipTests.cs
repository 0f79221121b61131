/*
 * Exercises enemy warships at sea. Enemy builds each ship under one EnemyManager object that stays
 * inactive until Launch activates it, so all ships wake together after the test has set their
 * fields. Tests then move the player's ship, call Hit or IsHurt, and advance time. The checks
 * cover firing arcs, steering destinations, aggro, smoke stages, debuffs, prize drops and scene
 * changes. xUnit creates a new instance for each test, so each test starts with fleet unset.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemy warships, fleet aggro and the route edge.</summary>
public class EnemyShipTests : SeaTest
{
    /// <summary>
    /// Created by the first Enemy call of a test; Launch needs at least one Enemy call before it.
    /// </summary>
    Transform fleet;

    /// <summary>
    /// Steps one frame, then names the single child of smoketra. If the count is not exactly one,
    /// it reports the count instead, e.g. "0 smokes".
    /// </summary>
    static string Smoke(EnemyBattle_ship e) { Host.Step(); return e.smoketra.childCount == 1 ? e.smoketra.GetChild(0).name : e.smoketra.childCount + " smokes"; }

    /// <summary>An enemy warship of the fleet as its prefab holds it (hull 4100, sail 5100, guns 3100/2100/11000); Launch wakes the fleet.</summary>
    EnemyBattle_ship Enemy(Vector3 at, float yaw, EnemyMoveType move = EnemyMoveType.Stay, EnemyShipType type = EnemyShipType.Attack)
    {
        // The manager object is deactivated before EnemyManager is added, so its Awake waits for
        // Launch; ships parented under it stay inactive in the hierarchy until then.
        if (fleet == null)
        {
            fleet = new GameObject("EnemyManager").transform;
            fleet.gameObject.SetActive(false);
            fleet.gameObject.AddComponent<EnemyManager>();
        }
        // Ship names follow the fleet's child count at creation: Enemy_0, Enemy_1 and so on.
        var go = new GameObject("Enemy_" + fleet.childCount) { tag = "Enemy" };
        go.transform.SetParent(fleet);
        go.transform.position = at;
        go.transform.eulerAngles = new Vector3(0, yaw, 0);
        go.AddComponent<AudioSource>();
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<BoxCollider>().size = new Vector3(4, 6, 12);
        go.AddComponent<NavMeshAgent>();
        // Ship_1_box holds the trail and smoke points and the bow gun point Front, 2 up and 7
        // forward.
        Node(go, "Ship_1_box").AddComponent<Animation>();
        Node(go, "Ship_1_box/Taril_position");
        Node(go, "Ship_1_box/Smoke_position");
        Node(go, "Ship_1_box/Front").transform.localPosition = new Vector3(0, 2, 7);
        // Muzzles 0 and 1 go under L at x -3 facing -90°, and 2 and 3 under R at x 3 facing +90°.
        // i % 2 * 2 gives z 0 or 2; for example, muzzle 3 sits at (3, 2, 2).
        for (int i = 0; i < 4; i++)
        {
            var muzzle = Node(go, "Ship_1_box/" + (i < 2 ? "L/" : "R/") + i).transform;
            muzzle.localPosition = new Vector3(i < 2 ? -3 : 3, 2, i % 2 * 2);
            muzzle.localEulerAngles = new Vector3(0, i < 2 ? -90 : 90, 0);
        }
        // The broken hull starts hidden, with a plank whose gravity and collider are off; the
        // sinking test expects the plank's gravity on afterwards.
        var broken = Node(go, "Broken");
        broken.SetActive(false);
        var plank = Node(broken, "Plank");
        plank.AddComponent<Rigidbody>().useGravity = false;
        plank.AddComponent<BoxCollider>().enabled = false;
        var boom = broken.AddComponent<Explosion>();
        boom.explosionparent = broken.transform;
        boom.Force = 300;
        go.AddComponent<EnemyShipMove>().movetype = move;
        var e = go.AddComponent<EnemyBattle_ship>();
        e.enemyshiptype = type;
        e.playertype = PlayerType.Enemy;
        e.EnemyshipID = 1;
        // Hp 1 does not last: the first test expects 300 once the ship has woken.
        e.Hp = 1;
        e.UpPower = 20;
        e.CXPid = 3100; e.CSPid = 2100; e.CTid = 4100; e.CFid = 5100; e.ZPid = 11000;
        e.brokenshipobj = broken;
        return e;
    }

    void Launch() { fleet.gameObject.SetActive(true); Host.Step(); }

    /// <summary>
    /// Counts shells of one type fired by a ship tagged Enemy; shells with no ship are left out.
    /// </summary>
    static int Shells(BulletType type) { return Object.FindObjectsOfType<BulletBase>().Count(b => b.mytype == type && b.ship != null && b.ship.tag == "Enemy"); }

    [Fact]
    public void AnEnemyWarshipFightsTakesHitsAndSinksIntoThePrizesAndTheBossScene()
    {
        Enter("Fengkuanglueduo");
        var e = Enemy(new Vector3(0, 0, 30), 90);
        var chestShip = Enemy(new Vector3(0, 0, 150), 0, EnemyMoveType.Stay, EnemyShipType.Neutral);
        var lastButOne = Enemy(new Vector3(60, 0, 150), 0, EnemyMoveType.Stay, EnemyShipType.Neutral);
        chestShip.ChestBoxID = 2;
        chestShip.BoxType = FocusType.People;
        lastButOne.ChestBoxID = 3;
        int midStage = 0;
        // midStage counts ActionEvent calls. One call is expected, when Hp drops from 280 to 80.
        e.ActionEvent.AddListener(() => midStage++);
        // This GetEquit trigger is expected to be destroyed by Launch; the null check uses Unity's
        // overloaded equality for destroyed objects.
        var bossZone = new GameObject("TriggerOBJ");
        bossZone.AddComponent<BoxCollider>().isTrigger = true;
        bossZone.AddComponent<TriggerOBJ>().mytype = TriggerType.GetEquit;
        Launch();
        Assert.True(EnemyManager.instance.isshowboss && StateManager.instance.isControl && bossZone == null);
        // Once woken, the ship has 300 Hp, speed 12 and a red name. Within 0.1 s it fires two
        // right-side shells, each with attack 15 and equipment id 3100, matching CXPid.
        Assert.Equal(300, e.Hp);
        Assert.Equal(12, e.GetComponent<EnemyShipMove>().MoveSpeed);
        Assert.Equal(Color.red, e.myblood.namecolor);
        Host.Run(0.1f);
        Assert.Equal(2, Shells(BulletType.CXP_Right));
        Assert.All(Object.FindObjectsOfType<BulletBase>(), b => { Assert.Equal(15, b.myattack); Assert.Equal(3100, b.equitid); });

        // The neutral ship with ChestBoxID 2 and BoxType People drops a seaman prize with seamanid
        // 2; sinking the one with ChestBoxID 3 adds no second prize.
        Hit(chestShip, 400);
        var chest = Object.FindObjectsOfType<PrizeItemEffect>().Single();
        Assert.Equal(PrizeItemType.seaman, chest.mytype);
        Assert.Equal(2, chest.GetComponentInChildren<RayFocus>().seamanid);
        Hit(lastButOne, 400);
        Assert.Single(Object.FindObjectsOfType<PrizeItemEffect>());

        // A 20 hit leaves 280 of 300, a blood ratio of about 0.933, and small fire. A 200 bow hit
        // takes the full 200, leaving 80 with middle fire. 30 more leaves 50 with big fire.
        Hit(e, 20);
        Assert.Equal(280f / 300, e.myblood.blood, 3);
        Assert.Contains("Fire_small_01", Smoke(e));
        Hit(e, 200, bow: true);
        Assert.Equal(80, e.Hp);
        Assert.Contains("Fire_middle_01", Smoke(e));
        Assert.Equal(1, midStage);
        Hit(e, 30);
        Assert.Contains("Fire_big_01", Smoke(e));

        // The last 60 sinks the ship: collider off, removed from Enemystra, model hidden, plank
        // falling. Prize 7001 lands at the ship's position and the player loses control; the
        // health bar is gone by 0.5 s and zhangyu_01 loads within a further 2 s.
        Hit(e, 60);
        Assert.False(e.GetComponent<Collider>().enabled);
        Assert.Empty(EnemyManager.instance.Enemystra);
        Assert.False(e.transform.Find("Ship_1_box").gameObject.activeSelf);
        Assert.True(e.brokenshipobj.transform.Find("Plank").GetComponent<Rigidbody>().useGravity);
        var drop = Object.FindObjectsOfType<PrizeItemEffect>().Single(p => p != chest);
        Assert.Equal(PrizeItemType.equit, drop.mytype);
        Assert.Equal(7001, drop.GetComponentInChildren<RayFocus>().equitid);
        Assert.Equal(e.transform.position, drop.transform.position);
        Assert.False(StateManager.instance.isControl);
        Host.Run(0.5f);
        Assert.True(e.myblood == null);
        Host.Run(2f);
        Assert.Equal("zhangyu_01", Application.loadedLevelName);
    }

    [Fact]
    public void ABossWarshipThatPassesTheLevelDropsItsChestAndLoadsTheNextScene()
    {
        Enter("Haijun_qianshao");
        var boss = Enemy(new Vector3(0, 0, 100), 0, EnemyMoveType.Stay, EnemyShipType.Neutral);
        // With isPassBoss set, the kill must drop a chest whose meshid is the ChestBoxID 3001 and
        // load KLH_jingyudu_01 within 2.5 s.
        boss.isPassBoss = true;
        boss.ChestBoxID = 3001;
        Launch();
        Hit(boss, 400);
        Assert.Equal(3001, Object.FindObjectsOfType<PrizeItemEffect>().Single().meshid);
        Host.Run(2.5f);
        Assert.Equal("KLH_jingyudu_01", Application.loadedLevelName);
    }

    [Fact]
    public void BroadsidesFireOnlyAbeamWithinTheArcAndTheBowGunOnlyDeadAhead()
    {
        Enter("Fengkuanglueduo");
        var e = Enemy(Vector3.zero, 0);
        // The ship faces +Z at the origin, with the player abeam at (40,0,0); while playertype is
        // Npc, nothing is fired.
        e.PatrolRange = 0;
        e.playertype = PlayerType.Npc;
        var ship = player.transform;
        ship.position = new Vector3(40, 0, 0);
        Launch();
        Host.Run(0.1f);
        Assert.Empty(Object.FindObjectsOfType<BulletBase>());

        e.playertype = PlayerType.Enemy;
        // (40,0,5) lies off the beam and (60,0,0) is too far, so neither draws fire. Back at
        // (40,0,0) the ship fires two right shells; (-40,0,3) draws two left ones.
        foreach (var outside in new[] { new Vector3(40, 0, 5), new Vector3(60, 0, 0) })
        {
            ship.position = outside;
            Host.Run(0.1f);
            Assert.Empty(Object.FindObjectsOfType<BulletBase>());
        }
        ship.position = new Vector3(40, 0, 0);
        Host.Run(0.1f);
        Assert.Equal(2, Shells(BulletType.CXP_Right));
        ship.position = new Vector3(-40, 0, 3);
        Host.Run(0.1f);
        Assert.Equal(2, Shells(BulletType.CXP_Left));
        Assert.Empty(Object.FindObjectsOfType<Bullet_CSP>());
        // Dead ahead at (0,0,40), one bow shell of attack 10 appears 0.2 above Front.
        ship.position = new Vector3(0, 0, 40);
        Host.Step();
        var bow = Object.FindObjectsOfType<Bullet_CSP>().Single();
        Assert.Equal(10, bow.myattack);
        Assert.Equal(e.transform.Find("Ship_1_box/Front").position + new Vector3(0, 0.2f, 0), bow.transform.position);

        // With the player 10 units off, no Fire_ZP_01 exists after 2.5 s and two exist after 3 s.
        ship.position = new Vector3(10, 0, 0);
        Host.Run(2.5f);
        Assert.Equal(0, Named("Fire_ZP_01"));
        Host.Run(0.5f);
        Assert.Equal(2, Named("Fire_ZP_01"));
    }

    [Fact]
    public void EachMoveTypeSteersTheNavMeshAgent()
    {
        Enter("Fengkuanglueduo");
        var atan = Enemy(new Vector3(0, 0, 150), 0, EnemyMoveType.Pursuit_Atan);
        var line = Enemy(new Vector3(150, 0, 0), 0, EnemyMoveType.Pursuit_line);
        var patrol = Enemy(new Vector3(-150, 0, 0), 0, EnemyMoveType.Patrol, EnemyShipType.Peace);
        var route = new GameObject("Route_Sea").AddComponent<SWS.PathManager>();
        route.waypoints = new[] { -150, -130 }.Select(z => { var w = new GameObject("wp").transform; w.position = new Vector3(-150, 0, z); return w; }).ToArray();
        var nav = patrol.gameObject.AddComponent<SWS.navMove>();
        nav.pathContainer = route;
        nav.onStart = true;
        var stay = Enemy(new Vector3(0, 0, -150), 0);
        stay.GetComponent<EnemyShipMove>().initpos = new Vector3(0, 0, -170);
        var target = Enemy(new Vector3(150, 0, 150), 0, EnemyMoveType.MoveTarget);
        target.GetComponent<EnemyShipMove>().targetpos = new Vector3(250, 0, 150);
        // Every ship is set to Npc, so none fires while its steering is checked.
        foreach (Transform t in fleet) t.GetComponent<EnemyBattle_ship>().playertype = PlayerType.Npc;
        Launch();
        Host.Run(1f);

        // Pursuit_Atan steers to a point 50 units from the player at the origin, on y 0.
        // Pursuit_line steers straight at the player, Patrol to its first waypoint, and Stay back
        // to initpos.
        var a = atan.GetComponent<NavMeshAgent>();
        Assert.Equal(12, a.speed);
        Assert.Equal(50, Vector3.Distance(a.destination, Vector3.zero), 1);
        Assert.Equal(0, a.destination.y);
        Assert.Equal(Vector3.zero, line.GetComponent<NavMeshAgent>().destination);
        Assert.Equal(route.waypoints[0].position, patrol.GetComponent<NavMeshAgent>().destination);
        Assert.Equal(new Vector3(0, 0, -170), stay.GetComponent<NavMeshAgent>().destination);
        Host.Run(2f);
        // MoveTarget from (150,0,150) toward (250,0,150), due +X, turns the ship to a yaw between
        // 10° and 90° within 3 s.
        Assert.InRange(target.transform.eulerAngles.y, 10, 90);
        Assert.True(line.transform.position.x < 130 && atan.transform.position.z < 130);

        // With isAttack on and the player inside PatrolRange 200, the patrol ship steers like
        // Pursuit_Atan and turns red. At range 80, closer than the player, it returns to its route
        // and turns green.
        patrol.isAttack = true;
        patrol.PatrolRange = 200;
        Host.Run(0.6f);
        Assert.Equal(50, Vector3.Distance(patrol.GetComponent<NavMeshAgent>().destination, Vector3.zero), 1);
        Assert.Equal(Color.red, patrol.myblood.namecolor);
        patrol.PatrolRange = 80;
        Host.Run(0.6f);
        Assert.Equal(route.waypoints[0].position, patrol.GetComponent<NavMeshAgent>().destination);
        Assert.Equal(Color.green, patrol.myblood.namecolor);

        // An attacking Stay ship leaves its spot but stays on y 0; the Atan ship brought close
        // ends with x + z between -100 and 100.
        stay.isAttack = true;
        stay.transform.position = new Vector3(0, 0, -20);
        atan.transform.position = new Vector3(0, 0, 30);
        Host.Run(3f);
        Assert.NotEqual(new Vector3(0, 0, -20), stay.transform.position);
        Assert.Equal(0, stay.transform.position.y);
        Assert.InRange(atan.transform.position.x + atan.transform.position.z, -100f, 100f);
    }

    [Fact]
    public void FleetAggroTurnsEveryShipButTheMerchantsHostileOnceAndTheRouteEdgeWarns()
    {
        Enter("Fengkuanglueduo");
        var merchant = Enemy(new Vector3(-100, 0, 100), 0, EnemyMoveType.Stay, EnemyShipType.Neutral);
        var peace = Enemy(new Vector3(100, 0, 100), 0, EnemyMoveType.Stay, EnemyShipType.Peace);
        var zone = new GameObject("Fight_1").AddComponent<BoxCollider>();
        zone.transform.position = new Vector3(0, 0, 50);
        zone.isTrigger = true;
        zone.gameObject.AddComponent<Fight_1>();
        var edge = new GameObject("RouteEdge").AddComponent<BoxCollider>();
        edge.transform.position = new Vector3(0, 0, -30);
        edge.gameObject.AddComponent<ColliderEvent>();
        Launch();
        // Entering Fight_1 turns the Peace ship hostile and switches it to Pursuit_Atan. The
        // Neutral merchant stays passive and on Stay.
        Assert.False(peace.isAttack);
        player.transform.position = new Vector3(0, 0, 50);
        Host.Step();
        Assert.True(peace.isAttack);
        Assert.Equal(EnemyMoveType.Pursuit_Atan, peace.GetComponent<EnemyShipMove>().movetype);
        Assert.False(merchant.isAttack);
        Assert.Equal(EnemyMoveType.Stay, merchant.GetComponent<EnemyShipMove>().movetype);

        // After peace is calmed, leaving and re-entering does not anger it again. A hurt, though,
        // turns peace hostile but never the merchant.
        peace.isAttack = false;
        player.transform.position = Vector3.zero;
        Host.Step();
        player.transform.position = new Vector3(0, 0, 50);
        Host.Step();
        Assert.False(peace.isAttack);
        merchant.IsHurt(10);
        peace.IsHurt(10);
        Assert.False(merchant.isAttack);
        Assert.True(peace.isAttack);

        // At the route edge at z -30, TaskDes shows its warning and is hidden again within 5 s.
        player.transform.position = new Vector3(0, 0, -30);
        Host.Step();
        Assert.True(player.TaskDes.activeSelf);
        Assert.Equal("You've deviated from the route.!!!", player.TaskDes.GetComponent<TextMesh>().text);
        Host.Run(5f);
        Assert.False(player.TaskDes.activeSelf);
    }

    [Fact]
    public void SmokeStagesStartBelowEachThresholdAndDebuffsSlowAndBurn()
    {
        Enter("Fengkuanglueduo");
        var e = Enemy(new Vector3(0, 0, 100), 0, EnemyMoveType.Stay, EnemyShipType.Neutral);
        Launch();
        // From 300 Hp: 285 shows no smoke and 284 small fire. 180 stays small and 179 turns
        // middle. 60 stays middle and 59 turns big.
        e.IsHurt(15);
        Assert.Equal("0 smokes", Smoke(e));
        e.IsHurt(1);
        Assert.EndsWith("Fire_small_01(Clone)", Smoke(e));
        e.IsHurt(104);
        Assert.EndsWith("Fire_small_01(Clone)", Smoke(e));
        e.IsHurt(1);
        Assert.EndsWith("Fire_middle_01(Clone)", Smoke(e));
        e.IsHurt(119);
        Assert.EndsWith("Fire_middle_01(Clone)", Smoke(e));
        e.IsHurt(1);
        Assert.EndsWith("Fire_big_01(Clone)", Smoke(e));

        // A 0-damage hit with id 2001 halves speed from 12 to 6. Id 9002 then burns 20 Hp over 4.1
        // s, from 59 to 39, after which both debuffs are off and speed is back to 12.
        var move = e.GetComponent<EnemyShipMove>();
        Hit(e, 0, 2001);
        Assert.Equal(6, move.MoveSpeed);
        Hit(e, 0, 9002);
        Host.Run(4.1f);
        Assert.Equal(39, e.Hp);
        Assert.Equal(12, move.MoveSpeed);
        Assert.False(e.buffslow || e.buffburn);
    }
}
