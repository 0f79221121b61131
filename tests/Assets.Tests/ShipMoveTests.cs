/*
 * Tests player ship movement in sea scenes: the steering axes, each PlayerShipMove move type, and
 * the scene scripts that hand movement, tutorial steps or enemy chases to the ship. Each test
 * enters a scene and builds the ship through ShipScene, sets axes with Host.SetAxis and runs
 * frames. It then reads the move component's velocity, the ship's transform and PlayerPrefs such
 * as teachingmove. Enemies supplies an inactive EnemyManager member whose movetype the tutorial
 * and chase scripts switch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShipMoveTests : ShipScene
{
    /// <summary>An EnemyManager with one enemy ship, asleep: only its move type is read here.</summary>
    static EnemyShipMove Enemies()
    {
        // The enemy stays inactive, so its own movement never runs. EnemyManager is added last,
        // with the Enemy_1 child already in place.
        var group = new GameObject("EnemyManager");
        var enemy = Node(group, "Enemy_1");
        enemy.SetActive(false);
        var move = enemy.AddComponent<EnemyShipMove>();
        group.AddComponent<EnemyManager>();
        return move;
    }

    [Fact]
    public void AxesTurnAndDriveTheShipAndTheMapFollows()
    {
        Enter("jiaoxue_01");
        BuildShip();
        // The map starts at height 50. It must keep that height while following the ship in x and
        // z, as checked below.
        var map = Init<MiniMapFollow>(m => { m.myShip = ship.transform; m.transform.position = new Vector3(5, 50, 5); });
        Host.NewPrefab("UI/Map/Player");
        var mini = Init<MiniMap>(m => { m.mapWide = 2; m.mapLong = 3; m.mappos = Vector3.one; });
        Host.Step();
        // MiniMap scales itself to mapWide and mapLong on x and y, with z at 1.
        Assert.Equal(new Vector3(2, 3, 1), mini.transform.localScale);
        // The map icon prefab ends up as a child of the ship, 10000 units up.
        Assert.Equal(new Vector3(0, 10000, 0), ship.transform.Find("Player(Clone)").localPosition);
        Host.SetAxis("Horizontal", -1);
        Host.Run(1f);
        // Turning left in jiaoxue_01 sets teachingmove to 1. A right turn afterwards sets it to 2.
        Assert.Equal(1, PlayerPrefs.GetInt("teachingmove"));
        // Euler yaw wraps negatives into 0–360. A reading of 300–359 after a second of left turn
        // therefore means 1 to 60 degrees turned left.
        Assert.InRange(ship.transform.eulerAngles.y, 300f, 359f);
        Host.SetAxis("Horizontal", 1);
        Host.Run(0.1f);
        Assert.Equal(2, PlayerPrefs.GetInt("teachingmove"));
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 0.5f);
        Host.Run(1f);
        // Half throttle held for one second brings velocity to about 7.5–7.8.
        Assert.InRange(move.Velocity, 7.5f, 7.8f);
        var at = ship.transform.position;
        Host.Step();
        // From that speed, a single Step carries the ship more than 10 units along its own forward
        // axis.
        Assert.True(Vector3.Dot(ship.transform.position - at, ship.transform.forward) > 10f);
        Assert.Equal(new Vector3(ship.transform.position.x, 50, ship.transform.position.z), map.transform.position);
        Host.SetAxis("Vertical", 0);
        Host.Run(1f);
        // Releasing throttle for one second brings velocity all the way to 0.
        Assert.Equal(0f, move.Velocity);
    }

    [Fact]
    public void AxesDriveOnlyAWarShipUnderControlAndTheTutorialWantsLeftFirst()
    {
        Enter("jiaoxue_01");
        BuildShip();
        Host.Step();
        // Throttle is held while control is off, then under the Task state. Both leave velocity at
        // 0.
        StateManager.instance.isControl = false;
        Host.SetAxis("Vertical", 1);
        Host.Run(0.5f);
        StateManager.instance.isControl = true;
        StateManager.instance.gamestate = GameState.Task;
        Host.Run(0.5f);
        Assert.Equal(0f, move.Velocity);
        StateManager.instance.gamestate = GameState.War;
        Host.SetAxis("Vertical", 0);
        Host.SetAxis("Horizontal", 1);
        Host.Step();
        // A right turn alone in the War state gives 0.3 velocity after one frame. teachingmove
        // stays 0 because no left turn has come first.
        Assert.Equal(0.3f, move.Velocity);
        Assert.Equal(0, PlayerPrefs.GetInt("teachingmove"));
    }

    [Fact]
    public void EachMoveTypeMovesTheShipItsWay()
    {
        Enter("gensui_02");
        BuildShip();
        Host.Step();
        var goal = new Vector3(100, 0, 100);
        move.targetpos = goal;
        move.playermovetype = PlayerMoveType.Follow;
        Host.Step();
        // Follow puts the ship exactly on targetpos within one frame.
        Assert.Equal(goal, ship.transform.position);
        move.Velocity = 5;
        move.playermovetype = PlayerMoveType.Stay;
        Host.SetAxis("Vertical", 1);
        Host.Step();
        // Stay zeroes velocity even under full throttle.
        Assert.Equal(0f, move.Velocity);

        ship.transform.position = Vector3.zero;
        move.Velocity = 0.1f;
        move.playermovetype = PlayerMoveType.ForwardMove;
        Host.Run(2f);
        // The goal lies at 45 degrees of yaw and about 141 units (√20000) from the origin. After
        // two seconds of ForwardMove the ship has turned 5–60 degrees and is still 100–135 units
        // away.
        Assert.InRange(ship.transform.eulerAngles.y, 5f, 60f);
        Assert.InRange(Vector3.Distance(ship.transform.position, goal), 100f, 135f);
        move.playermovetype = PlayerMoveType.MoveTarget;
        Host.Step();
        // MoveTarget switches on auto-move with targetpos as its target. Contorl switches it off
        // again.
        Assert.True(move.AutoMove);
        Assert.Equal(goal, move.TargetPosition);
        move.playermovetype = PlayerMoveType.Contorl;
        Host.Step();
        Assert.False(move.AutoMove);
    }

    [Fact]
    public void MovementTutorialStepsOnTheTurnsAndEnemiesChaseOnceThePlayerLeaves()
    {
        Enter("jiaoxue_01");
        BuildShip();
        var enemy = Enemies();
        // The arrow is hidden first, so its return at the tutorial's end can be seen.
        ship.jiantou.gameObject.SetActive(false);
        var jx = new GameObject("JX").AddComponent<Animator>();
        jx.gameObject.SetActive(false);
        var talk = new GameObject("Talk");
        talk.SetActive(false);
        var goal = new GameObject("Goal").transform;
        // zhuijijuli is set to 40. Five seconds at full throttle are later enough for the enemy to
        // leave Pursuit_Atan for MoveTarget.
        Init<ScenceInit_2>(i => { i.jack = ship.transform; i.zhuijijuli = 40; i.targetobj = goal; i.JXobj = jx; i.talkobj = talk; });
        Host.Step();
        Assert.True(jx.gameObject.activeSelf);
        Assert.Equal(1, jx.GetInteger("step"));
        Assert.Equal(goal, TaskInstructions.instance.tasktarget);
        Host.SetAxis("Horizontal", -1);
        Host.Run(0.2f);
        // A left turn moves the animator to step 2. The following right turn ends that part: the
        // talk shows, the animator hides and the enemy starts its pursuit.
        Assert.Equal(2, jx.GetInteger("step"));
        Host.SetAxis("Horizontal", 1);
        Host.Run(0.2f);
        Assert.True(talk.activeSelf);
        Assert.False(jx.gameObject.activeSelf);
        Assert.Equal(EnemyMoveType.Pursuit_Atan, enemy.movetype);
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 1);
        Host.Run(5f);
        Assert.Equal(EnemyMoveType.MoveTarget, enemy.movetype);
        Assert.True(ship.jiantou.gameObject.activeSelf);
        // teachingmove reaches 3 when the chase ends. It reaches 4 two seconds later, when the
        // talk closes.
        Assert.Equal(3, PlayerPrefs.GetInt("teachingmove"));
        Host.Run(2f);
        Assert.False(talk.activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("teachingmove"));
    }

    [Fact]
    public void EscapeChaseSailsToItsGoalThenFadesAndLoadsItsScene()
    {
        Enter("gensui_02");
        BuildShip();
        var enemy = Enemies();
        new GameObject("Fade").AddComponent<MeshRenderer>().gameObject.AddComponent<FadeInOut>();
        var goal = new GameObject("baihuzi").transform;
        goal.position = new Vector3(0, 0, 100);
        Init<ScenceInit_1>(i => { i.jack = ship.transform; i.baihuzi = goal; });
        Host.Step();
        // ScenceInit_1 sets the ship to ForwardMove, shows its trail and points the arrow at
        // baihuzi.
        Assert.Equal(PlayerMoveType.ForwardMove, move.playermovetype);
        Assert.True(ship.Trail.gameObject.activeSelf);
        Assert.Equal(goal, TaskInstructions.instance.tasktarget);
        Host.Run(1f);
        Assert.Equal(EnemyMoveType.MoveTarget, enemy.movetype);
        // A second in, the enemy has switched to MoveTarget and control has been taken from the
        // player.
        Assert.False(StateManager.instance.isControl);
        Host.Run(2f);
        // Two seconds later the ship is in Follow. The next ten seconds cover the sail, the fade
        // and the load of the next scene.
        Assert.Equal(PlayerMoveType.Follow, move.playermovetype);
        Host.Run(10f);
        Assert.Equal("Landmap_Town_Public_02_line", Application.loadedLevelName);
    }

    [Fact]
    public void TutorialBattlesStepOnAsTheStonesAreDestroyed()
    {
        Enter("jiaoxue_01");
        BuildShip();
        var steps = new[] { "step1", "step2", "step3" }.Select(s => new GameObject(s)).ToArray();
        // guai tracks step1's Guai1 and Guai2 and the step2 and step3 roots. The init shows them
        // one at a time as the stones are destroyed.
        var guai = new[] { Node(steps[0], "Guai1"), Node(steps[0], "Guai2"), steps[1], steps[2] };
        Node(steps[1], "Guai1");
        Node(steps[1], "Guai2");
        // There are four stones: two under step1/Guai3 and two under step2/Guai3. Destroying both
        // stones of a step moves the init on.
        var stones = steps.Take(2).SelectMany(s => new[] { Node(s, "Guai3/Jiaoshi_Stone_03 (1)"), Node(s, "Guai3/Jiaoshi_Stone_03 (2)") }).ToArray();
        var tishi = Node(steps[2], "EquitPrize/Hero_DaiDai/TiShi");
        Node(tishi, "TiShi_Canvas");
        Node(tishi, "TiShi_Icon");
        tishi.AddComponent<BoxCollider>();
        tishi.AddComponent<TiShiManagerBase>();
        var enemy = new GameObject("EnemyShip");
        enemy.SetActive(false);
        var fire = new GameObject("FireTeach").AddComponent<TeachingFire>();
        var init = Init<JiaoxueInit_1>(i => i.enemyship = enemy);
        Host.Step();
        Assert.True(fire.enabled);
        Assert.Equal(PlayerMoveType.Stay, move.playermovetype);
        Assert.False(ship.jiantou.gameObject.activeSelf);
        Assert.Equal(enemy.transform, TaskInstructions.instance.tasktarget);
        Assert.Equal(new[] { true, false, false, false }, guai.Select(g => g.activeSelf));
        // Destroying one step1 stone moves from the first group to the second.
        Object.Destroy(stones[0]);
        Host.Run(1f);
        Assert.Equal(new[] { false, true, false, false }, guai.Select(g => g.activeSelf));
        Object.Destroy(stones[1]);
        Host.Run(1f);
        Assert.Equal(2, init.step);
        Assert.True(guai[2].activeSelf);
        Object.Destroy(stones[2]);
        Object.Destroy(stones[3]);
        // Step 3 is awaited for up to 50 frames, since the check that sees both step2 stones gone
        // can land a few frames after the destroy.
        for (int f = 0; f < 50 && init.step == 2; f++) Host.Step();
        Assert.Equal(3, init.step);
        Assert.Equal(PlayerMoveType.Contorl, move.playermovetype);
        Assert.True(guai[3].activeSelf && enemy.activeSelf && ship.jiantou.gameObject.activeSelf);
        enemy.SetActive(false);   // checks still queued from step 2 set up step 3 no more
        Host.Run(1f);
        Assert.False(enemy.activeSelf);
        // With teachingfire at 2, a fresh TeachingFire disables itself within a frame.
        PlayerPrefs.SetInt("teachingfire", 2);
        var taught = new GameObject("FireTeach").AddComponent<TeachingFire>();
        Host.Step();
        Assert.False(taught.enabled);
        init.GoToNextScene();
        // GoToNextScene sets Player_CT to 4001 at once, before the scene change completes.
        Assert.Equal(4001, PlayerPrefs.GetInt("Player_CT"));
        Host.Run(2.5f);
        Assert.Equal("Dengchuan_01", Application.loadedLevelName);
    }

    [Fact]
    public void SailingOntoTheRouteEdgeStopsTheShipAndWarns()
    {
        Enter("gensui_02");
        BuildShip();
        var edge = new GameObject("Edge");
        edge.transform.position = new Vector3(0, 0, 30);
        // This builds a box 40 wide and 2 deep across the path at z = 30. The ship starts at the
        // origin, heading for z = 500.
        edge.AddComponent<BoxCollider>().size = new Vector3(40, 10, 2);
        edge.AddComponent<ColliderEvent>();
        move.targetpos = new Vector3(0, 0, 500);
        move.playermovetype = PlayerMoveType.ForwardMove;
        move.Velocity = 0.1f;
        Host.Run(3f);
        // Reaching the edge stops the ship: velocity is 0 after three seconds.
        Assert.Equal(0f, move.Velocity);
        Assert.True(ship.TaskDes.activeSelf);
        Assert.Equal("You've deviated from the route.!!!", ship.TaskDes.GetComponent<TextMesh>().text);
        // The warning hides itself within five seconds.
        Host.Run(5f);
        Assert.False(ship.TaskDes.activeSelf);
    }
}
