/*
 * Boss tests build the FPS scene with a boss prefab that carries a body box and the Chest and
 * Belly bones, a shootable weak-point prefab and a ghost-head prefab. Each test queues
 * EnemyBossSkill entries on the prefab, spawns the boss through a timed wave along an SWS route,
 * then steps frames with Until, checking the current skill, positions, animations, weak points and
 * the player's LifeMix. BuildBoss must run before NewSkill and SpawnBoss, because both read
 * bossPrefab.
 */
using System;
using System.Linq;
using SWS;
using UnityEngine;
using Xunit;

/// <summary>
/// The boss fight, in the FPS scene FpsScene builds: the boss prefab with its bones and skill queue, the
/// weak-point and ghost-head prefabs, the boss's sounds, SWS paths and the boss wave in FPSData.
/// </summary>
public class BossTests : FpsScene
{
    GameObject bossPrefab;
    /// <summary>
    /// Tests compare these clips with Assert.Same, so the instances registered in BuildBoss are the
    /// ones the boss must end up playing.
    /// </summary>
    readonly AudioClip haha = Sound("Kristic_Script2_Option2_FINAL"), deathSound = Sound("Kristic_Script3_Option4_FINAL");

    /// <summary>
    /// 88200 mono samples at 44100 Hz make a two-second clip.
    /// </summary>
    static AudioClip Sound(string name) { return AudioClip.Create(name, 88200, 1, 44100, false); }
    /// <summary>
    /// Null until the boss wave spawns and again once the boss is gone, which the last teleport
    /// test waits for.
    /// </summary>
    FPSEnemyBoss Boss { get { return manager._Boss; } }
    BossSkillType Skill { get { return Boss._SkillData._SkillType; } }

    static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }

    static bool Until(Func<bool> done, float seconds)
    {
        // The condition is checked before each frame, so one already true costs no step, and the
        // closing check counts a condition met on the last frame.
        for (float t = 0f; t < seconds && !done(); t += Host.FrameTime) Host.Step();
        return done();
    }

    /// <summary>The FPS scene with the boss's sounds, the weak-point prefab and the boss prefab.</summary>
    void BuildBoss(float life = 100f)
    {
        // The life passed sets the player's starting life; the player-death test uses 10 so that
        // the player dies quickly.
        BuildFps(life);
        // Each clip is registered under Audios/FPS/ plus its name, the path used to load it.
        foreach (var s in new[] { haha, deathSound, Sound("Hit_Axe_flesh_01"), Sound("Smash_BodyCrush_BonesBreak") }) Host.RegisterAsset("Audios/FPS/" + s.name, s);
        var joint = Host.NewPrefab("Prefabs/FPS/FPSKeyJoint_1");
        // A radius-1 sphere gives each weak point a box two units wide for bullets to hit.
        joint.AddComponent<SphereCollider>().radius = 1f;
        var kj = joint.AddComponent<FPSKeyJoint>();
        kj._PlaneList.Add(Player.Child(joint, "Plane").transform);
        // Two effect prefabs are added in this order, hit first, then break.
        kj._EffNode.Add(Host.NewPrefab("FPS/JointHit"));
        kj._EffNode.Add(Host.NewPrefab("FPS/JointBreak"));
        MakeBossPrefab();
    }

    /// <summary>
    /// The boss wave, spawned along BossIn to z=6 (where its bones Chest and Belly are in the line of fire). SWS keeps a
    /// path's listeners per waypoint index, so BossIn's arrival listener stays on index 2, past the two-point skill paths.
    /// </summary>
    void SpawnBoss(params EnemyBossSkill[] skills)
    {
        var boss = bossPrefab.GetComponent<FPSEnemyBoss>();
        // The skills go onto the prefab's component before the wave spawns, so the boss starts
        // with them queued in the order given.
        boss._BossAttribute._EnemyBossState.AddRange(skills);
        // One TIME wave with id 1 carries the boss along BossIn, z 14 to 10 to 6.
        data._EnemyWaveData.Add(Along(Wave(EnemyWaveState.TIME, 1, boss), Route("BossIn", new Vector3(0f, 0f, 14f), new Vector3(0f, 0f, 10f), new Vector3(0f, 0f, 6f))));
        // A queue shorter than the number given means the boss has arrived and taken its first
        // skill.
        Assert.True(Until(() => Boss != null && Boss._BossAttribute._EnemyBossState.Count < skills.Length, 5f));
        Near(new Vector3(0f, 0f, 6f), Boss.transform.position);
    }

    void MakeBossPrefab()
    {
        bossPrefab = Host.NewPrefab("FPS/Boss");
        // Centred at y 1.5 with size 2 by 3 by 2, the box spans x and z from -1 to 1 and y from 0
        // to 3, so the Chest at 1.6 and the Belly at 1.2 lie inside it.
        var body = bossPrefab.AddComponent<BoxCollider>();
        body.center = new Vector3(0f, 1.5f, 0f);
        body.size = new Vector3(2f, 3f, 2f);
        var anim = Anim(bossPrefab, "idle_01 dead_01 run_01 attack_01 hurt land tp_R call ghost dead_boss".Split(' '));
        bossPrefab.AddComponent<splineMove>();
        var boss = bossPrefab.AddComponent<FPSEnemyBoss>();
        boss._Animation = anim;
        boss._Arms = Player.Child(bossPrefab, "Arm").transform;
        // AttackPower 30 is the damage behind the 100 - 2 * 30 and 100 - 30 life checks below.
        boss._Attribute = new EnemyAttribute { AttackPower = 30f, MoveSpeed = 10f, _MoveAnimation = Clip("run_01") };
        boss._BossAttribute._MoveSpeed = 10f;
        Player.Child(bossPrefab, "Chest").transform.localPosition = new Vector3(0f, 1.6f, 0f);
        Player.Child(bossPrefab, "Belly").transform.localPosition = new Vector3(0f, 1.2f, 0f);
    }

    /// <summary>A CALL wave of one plain enemy, as the boss's Call skills summon through FPSData.</summary>
    void CallWave(int id)
    {
        var minion = Host.NewPrefab("FPS/Minion" + id);
        var e = minion.AddComponent<EnemyBase>();
        e._Animation = minion.AddComponent<Animation>();
        e._splineMove = minion.AddComponent<splineMove>();
        e._Attribute = new EnemyAttribute { LifeMax = 10f };
        // The id given here is the one a Call skill lists in _WaveIDList.
        data._EnemyWaveData.Add(Wave(EnemyWaveState.CALL, id, e));
    }

    static EnemyBase[] Minions() { return Live<EnemyBase>().Where(e => !(e is FPSEnemyBoss)).ToArray(); }

    EnemyBossSkill NewSkill(BossSkillType type)
    {
        var s = new EnemyBossSkill { _SkillType = type, _Path = "", _PlayerPath = "" };
        s._Teleporting._InjuredPath = "";
        // Each weak point has 20 life; the shooting test waits for one to reach 10, half of that.
        var bones = new[] { "Chest", "Belly" }.Select(b => new KeyJoint { _KeyTransfom = bossPrefab.transform.Find(b), _KeyLife = 20f });
        s._KeyJoint = new KeyJointData { _StartTime = 0.5f, _EndTime = 1f, _TimeLong = 2f, _Attack = Clip("attack_01"), _Injured = Clip("hurt"), _InjuredPath = "" };
        s._KeyJoint._KeyJointList.AddRange(bones);
        // Every call builds a new ghost-head prefab, so changing one skill's ghost leaves the
        // other skills' ghosts as they were.
        s._GhostData = new GhostData { _GhostAnimation = Clip("ghost"), _GhostDataNumber = 2, _GhostNode = GhostPrefab() };
        return s;
    }

    static GameObject GhostPrefab()
    {
        var head = Host.NewPrefab("FPS/GhostHead");
        var ghost = head.AddComponent<EnemyGhostHead>();
        ghost._Attribute = new EnemyAttribute { LifeMax = 10f, AttackPower = 5f, MoveSpeed = 5f, JumpSpeed = 10f };
        var hitBox = Player.Child(head, "Skull");
        hitBox.AddComponent<SphereCollider>().radius = 0.5f;
        // The collider sits on the Skull child, and its _GhostHead link leads hits back to the
        // head.
        ghost._Collider = hitBox.AddComponent<GhostHeadCollider>();
        ghost._Collider._GhostHead = ghost;
        return head;
    }

    [Fact]
    public void BossWalksInAndRunsItsSkillQueueUntilItsDeathLeadsToTheNextScene()
    {
        Boot();
        GameSceneManager.GetInstance().GoToSceneByName("KLH_VR_FPS");
        Host.Run(2.5f);
        BuildBoss();
        var move = NewSkill(BossSkillType.Move);
        // The boss walks BossMove from z=6 to x=3 while the player is moved along PlayerStep to
        // z=-1.
        move._Move = new MoveData { _HAHAState = true, _Path = "BossMove", _Speed = 5f, _StartTime = 0.5f, _Run = Clip("run_01"), _End = Clip("idle_01"), _EndTime = 0.5f };
        Route("BossMove", new Vector3(0f, 0f, 6f), new Vector3(3f, 0f, 6f));
        move._PlayerPath = "PlayerStep";
        Route("PlayerStep", new Vector3(0f, 0f, -1f));
        var call = NewSkill(BossSkillType.Call);
        call._CallData._WaveIDList.Add(5);
        CallWave(5);
        var death = NewSkill(BossSkillType.Death);
        death._DeathData = new DeathData { _DeathAnimation = Clip("dead_boss") };

        SpawnBoss(move, NewSkill(BossSkillType.Attack), call, NewSkill(BossSkillType.Ghost), death);
        Assert.Same(haha, Boss._SoundPlaye.clip);
        Assert.True(Boss._SoundPlaye.isPlaying);

        var log = Logged(() => Assert.True(Until(() => Skill == BossSkillType.Attack, 5f)));
        Assert.DoesNotContain("NullReferenceException", log); // the move path's waypoints carry no null listener
        Near(new Vector3(3f, 0f, 6f), Boss.transform.position);
        Assert.True(Until(() => player.transform.position.z < -0.99f, 0.5f));
        // The attack shows both weak points and slows attack_01 to a quarter speed while they are
        // up.
        Assert.True(Until(() => Boss._ShowJointLis.Count == 2, 1f));
        Assert.Equal(0.25f, Boss._Animation["attack_01"].speed);
        Assert.True(Until(() => Skill == BossSkillType.Call, 10f));
        // Nobody shoots, so both strikes land: 100 - 2 * 30 = 40.
        Assert.Equal(100f - 2 * 30f, player._Attribute.LifeMix);

        Assert.True(Until(() => Minions().Length == 1, 2f));
        // Call goes on to Ghost only after its summoned minion is removed.
        Minions()[0].DeleteEnemy();
        Assert.True(Until(() => Skill == BossSkillType.Ghost, 3f));

        Assert.True(Until(() => Boss._GhostHead.Count == 2, 1f));
        var head = Boss._GhostHead[1].GetComponent<EnemyGhostHead>();
        Assert.True(Until(() => head._State == GhostHeadMoverState.ATTACKSTATR, 5f));
        // The second head hovers within 0.1 of the player's second ghost position before it bites.
        Assert.True((head._Hover - player._GhostHeadPosition[1].position).magnitude < 0.1f);
        Assert.True(Until(() => Live<FPSDeleteEffect>().Any(e => e.name == "FPS_yaohen(Clone)"), 5f)); // a bite shows the bite mark
        Assert.True(Until(() => Skill == BossSkillType.Death, 10f));
        // Two unshot bites of attack 5 bring the 40 down to 30.
        Assert.Equal(40f - 2 * 5f, player._Attribute.LifeMix);

        Assert.True(Boss._Animation.IsPlaying("dead_boss"));
        Assert.Same(deathSound, Boss._SoundPlaye.clip);
        // The death skill plays dead_boss and the death sound, then loads FPS_Mingyuzhilun.
        Assert.True(Until(() => Application.loadedLevelName == "FPS_Mingyuzhilun", 5f));
    }

    [Fact]
    public void ShootingEveryWeakPointFailsTheAttackAndGhostHeadsDieToBullets()
    {
        BuildBoss();
        var ghost = NewSkill(BossSkillType.Ghost);
        // With speed 0 the heads stay where they hover, so the held fire can hit them.
        ghost._GhostData._GhostNode.GetComponent<EnemyGhostHead>()._Attribute.MoveSpeed = 0f; // they hover at the ghost positions
        var flight = NewSkill(BossSkillType.Flight);
        flight._Flight = new FlightData { _Path = "BossFly", _Spedd = 4f };
        Route("BossFly", new Vector3(0f, 3f, 6f), new Vector3(4f, 3f, 6f));
        SpawnBoss(NewSkill(BossSkillType.Attack), ghost, flight);

        // Holding Joystick1Button5 keeps firing for the rest of the test, until it is released at
        // the flight.
        Host.SetKey(KeyCode.Joystick1Button5, true);
        Assert.True(Until(() => Boss._ShowJointLis.Any(j => j.GetComponent<FPSKeyJoint>()._LifeMix == 10f), 2f));
        // Once every weak point is shot, the attack plays hurt and hides them, the body collider
        // stays enabled and attack_01 returns to normal speed.
        Assert.True(Until(() => Boss._Animation.IsPlaying("hurt"), 2f));
        Assert.Empty(Boss._ShowJointLis);
        Assert.Equal(4, Boss._JointList.Count(j => !j.activeSelf));
        Assert.True(Boss._Collider.enabled);
        Assert.Equal(1f, Boss._Animation["attack_01"].speed);

        Assert.True(Until(() => Skill == BossSkillType.Ghost, 2f));
        Assert.True(Until(() => Boss._GhostHead.Count == 2, 1f));
        Assert.True(Until(() => Boss._GhostHead.Count == 0, 5f));
        Assert.Empty(Live<EnemyGhostHead>());
        Host.SetKey(KeyCode.Joystick1Button5, false);
        Assert.True(Until(() => Skill == BossSkillType.Flight, 3f));
        // No strike or bite landed, so the player still has the full 100.
        Assert.Equal(100f, player._Attribute.LifeMix);

        Assert.True(Until(() => Boss.transform.position.x > 3.9f, 2f));
        // The boss reaches x=4 on BossFly and comes back to x=0.
        Assert.True(Until(() => Boss.transform.position.x < 0.1f, 2f));
    }

    [Fact]
    public void TeleportingRepeatsItsLandingUntilItsWeakPointsAreShotAndLoopCallWaitsForEveryWave()
    {
        BuildBoss();
        var tp = NewSkill(BossSkillType.Teleporting);
        tp._Teleporting = new TeleportingData { _Right = Clip("tp_R"), _Landing = Clip("land"), _Injured = Clip("hurt"), _InjuredPath = "", _StartTime = 0.5f, _EndTime = 1f, _TimeLong = 2f, _PathEndTime = 1f, _Interval = 1f };
        tp._Teleporting._PathList.AddRange(new[] { "Tp_a_1_b_R", "Tp_b_1_c_U" });
        // Only the Chest weak point shows during the landings.
        tp._Teleporting._KeyJointList.Add(tp._KeyJoint._KeyJointList[0]);
        Route("Tp_a_1_b_R", new Vector3(0f, 0f, 6f), new Vector3(2f, 0f, 6f));
        Route("Tp_b_1_c_U", new Vector3(0f, 0f, 6.5f), new Vector3(0f, 0f, 5.5f));
        var loop = NewSkill(BossSkillType.LoopCall);
        loop._CallData = new CallData { _CallInterval = 1f };
        loop._CallData._WaveIDList.AddRange(new[] { 5, 6 });
        CallWave(5);
        CallWave(6);
        SpawnBoss(tp, loop);

        // The first teleport path reaches x=2 within half a second.
        Assert.True(Until(() => Boss.transform.position.x > 1.99f, 0.5f));
        Assert.True(Until(() => Boss._Animation.IsPlaying("land"), 1.5f));
        // The landing starts at the first point of the second path.
        Near(new Vector3(0f, 0f, 6.5f), Boss.transform.position);
        Assert.True(Until(() => Boss._ShowJointLis.Count == 1, 1f));
        Assert.Equal(0.25f, Boss._Animation["land"].speed);
        Assert.True(Until(() => player._Attribute.LifeMix < 100f, 2.5f));
        Near(new Vector3(0f, 0f, 5.5f), Boss.transform.position);
        // An unshot landing hits the player, ends at z=5.5 and hides its weak point.
        Assert.Empty(Boss._ShowJointLis);

        // The landing repeats, and this time shooting the weak point makes the boss play hurt and
        // move on.
        Assert.True(Until(() => Boss._ShowJointLis.Count == 1, 4f));
        Host.SetKey(KeyCode.Joystick1Button5, true);
        Assert.True(Until(() => Boss._Animation.IsPlaying("hurt"), 2f));
        Host.SetKey(KeyCode.Joystick1Button5, false);
        Assert.True(Until(() => Skill == BossSkillType.LoopCall, 2f));
        // Only the first, unshot landing hit: 100 - 30.
        Assert.Equal(100f - 30f, player._Attribute.LifeMix);

        Assert.True(Until(() => Minions().Length == 1, 0.5f));
        // With a one-second interval, wave 5 comes first and wave 6 a second later.
        Assert.True(Until(() => Minions().Length == 2, 1.5f));
        Minions()[0].DeleteEnemy();
        Host.Run(3f);
        // LoopCall still runs three seconds after one minion is removed, because it waits for
        // every wave.
        Assert.Equal(BossSkillType.LoopCall, Skill);
        // The minion removed first may still be present in its DEATH state, so the test picks the
        // one that is not.
        Minions().Single(m => m._EnemyState != EnemyState.DEATH).DeleteEnemy();
        Assert.True(Until(() => Boss == null, 4f));
    }

    [Fact]
    public void AnAttackAfterAnAttackStrikesOnlyOnceItsEntryWalkEnds()
    {
        BuildBoss();
        var second = NewSkill(BossSkillType.Attack);
        second._Path = "BossStep";
        Route("BossStep", new Vector3(0f, 0f, 6f), new Vector3(10f, 0f, 6f));
        SpawnBoss(NewSkill(BossSkillType.Attack), second);

        Assert.True(Until(() => Boss._BossAttribute._EnemyBossState.Count == 0, 8f));
        Host.Run(0.6f);
        // 0.6 s after the last skill is taken, the boss is still short of x=9 and shows no weak
        // point, because the strike waits for the walk to end.
        Assert.True(Boss.transform.position.x < 9f);
        Assert.Empty(Boss._ShowJointLis);
        Assert.True(Until(() => Boss._ShowJointLis.Count == 2, 2f));
        Near(new Vector3(10f, 0f, 6f), Boss.transform.position);
    }

    [Fact]
    public void DestroyingTheCallWavesTakesTheirEnemiesOutOfTheSoulAttacks()
    {
        BuildBoss();
        var call = NewSkill(BossSkillType.Call);
        call._CallData._WaveIDList.Add(5);
        CallWave(5);
        // An attack interval of 2 s keeps the minion in the soul list when DestroyBossEnemy runs.
        data._EnemyWaveData.Last().AttackInterval = 2f;
        SpawnBoss(call);
        Assert.True(Until(() => Minions().Length == 1, 1f));
        Assert.Single(manager._SoulList);

        manager.DestroyBossEnemy();
        Assert.Empty(manager._SoulList);
    }

    [Fact]
    public void ThePlayersDeathStopsTheSkills()
    {
        // With 10 life the player dies during the ghost bites.
        BuildBoss(10f);
        var call = NewSkill(BossSkillType.Call);
        call._CallData._WaveIDList.Add(5);
        CallWave(5);
        SpawnBoss(NewSkill(BossSkillType.Ghost), call);

        Assert.True(Until(() => FPSStateManager.Instance._State == FPSState.DEATH, 8f));
        Assert.Same(haha, Boss._SoundPlaye.clip);
        Assert.True(Until(() => Skill == BossSkillType.Call, 3f));
        Host.Run(1f);
        // After the player's death the Call skill is still reached, yet a second later no minion
        // has appeared.
        Assert.Empty(Minions());
    }
}
