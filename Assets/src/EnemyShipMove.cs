/*
 * Drives an enemy ship toward, around or away from the player ship, mostly by steering a
 * NavMeshAgent. Awake and Start cache the agent, the path mover, the battle component and a
 * movement template, and the player's transform. CustomUpdate then runs one branch chosen by
 * movetype: stationary or patrolling guards that engage within range, two pursuit styles, or
 * direct movement toward targetpos. The collision callbacks share the isCollision flag with
 * CustomUpdate: while the ship touches the player, normal steering is suspended and the callbacks
 * slow it, turn it and later restore its speeds from the cached template.
 */
using UnityEngine;
using SWS;
/// <summary>
/// 敌人船移动脚本
/// </summary>
public class EnemyShipMove : ShipMove {
    /// <summary>
    /// 玩家船
    /// </summary>
    Transform playership;
    /// <summary>
    /// Battle component fetched in Start; it supplies ranges, the attack flag, ids and the health
    /// bar whose curtype is kept in sync below.
    /// </summary>
    EnemyBattle_ship myAttrablte;
    /// <summary>
    /// State last pushed to myblood.curtype; ChangeNameColor is called only when this differs from
    /// the bar's current value, so the name colour is not redrawn every tick.
    /// </summary>
    EnemyShipType lasttype;
    public EnemyMoveType movetype=EnemyMoveType.Pursuit_Atan;
    /// <summary>
    /// 初始化船的位置
    /// </summary>
    public Vector3 initpos;//飞机的初始位置
    /// <summary>
    /// Path mover whose pathContainer and currentPoint give the Patrol branch its waypoint to
    /// return to.
    /// </summary>
    navMove nm;
    /// <summary>
    /// 目标位置
    /// </summary>
    public Vector3 targetpos = Vector3.zero;
    //和目标的距离
    private float distance;
    private Vector3 targetDir0;
    private float angle0;
    private float front;
    private float rightleft;
    NavMeshAgent nma;
    /// <summary>
    /// Awake overwrites this initializer with 0.5, so the Stay and Patrol branches re-plan at most
    /// once every 0.5 s of accumulated frame time.
    /// </summary>
    private float waitFrame = 2.0f;
    EquitTemplete cf_et;
    /// <summary>
    /// Pursuit_Atan phase flag: false means heading for the point from Utils.Atan_Point_t, true
    /// means heading for a fixed offset from the player.
    /// </summary>
    private bool isnoAtan=false;
    /// <summary>
    /// Random offset picked when switching to the second Pursuit_Atan phase.
    /// </summary>
    private float p;
    private Vector3 point;
    /// <summary>
    /// Time accumulated toward waitFrame; reset to zero each time a Stay or Patrol re-plan runs.
    /// </summary>
    private float curtime;

    public override void Awake()
    {
        base.Awake();
        nma = GetComponent<NavMeshAgent>();
        nm = GetComponent<navMove>();
        if (movetype== EnemyMoveType.Patrol)
        {
            // Only Patrol ships record their spawn point here; the Stay branch also reads initpos
            // when sending the ship home.
            initpos = transform.position;
        }
        waitFrame = 0.5f;
    }

    void Start()
    {
        playership = StateManager.instance.myship;//获取玩家飞机的位置
        myAttrablte = transform.GetComponent<EnemyBattle_ship>();
        // Agent acceleration and turn rate take the base class values, so template changes to
        // those fields must happen before Start.
        nma.acceleration = MoveAddSpeed;
        nma.angularSpeed = RotateAddSpeed;
        if (myAttrablte.CFid != 0)
        {
            // A CFid of 0 falls back to template 5100; this template later restores speed and
            // acceleration after collisions.
            cf_et = LocalData.EquitTempleteDataArray[myAttrablte.CFid];
        }
        else
        {
            cf_et = LocalData.EquitTempleteDataArray[5100];
        }
    }

    public override void CustomUpdate()
    {
        // Distance is refreshed every tick, even while colliding.
        distance = Vector3.Distance(transform.position, playership.position);
        // The angle to the player is only recalculated while Attack_CSP is positive and the player
        // is inside it; otherwise the previous values stay.
        if (myAttrablte.Attack_CSP > 0 && distance < myAttrablte.Attack_CSP)
        {
            targetDir0 = playership.position - transform.position;
            angle0 = Vector3.Angle(targetDir0, transform.forward);
        }
        // During contact with the player the collision callbacks own movement, so every movetype
        // branch is skipped.
        if (isCollision)
        {
            return;
        }
        switch (movetype)
        {
            case EnemyMoveType.Stay://呆机不动移动类型
                nma.speed = MoveSpeed;
                // A Stay ship does nothing until isAttack is set; before that the agent keeps
                // whatever destination it had.
                if (myAttrablte.isAttack)
                {
                    curtime += Time.deltaTime;
                    if (curtime < waitFrame)
                    {
                        // Returning here also skips the break, which is fine because nothing
                        // follows the switch.
                        return;
                    }
                    curtime = 0;
                    if (Vector3.Distance(transform.position, playership.position) < myAttrablte.PatrolRange)
                    {
                        lasttype = EnemyShipType.Attack;
                        if (myAttrablte.myblood.curtype != lasttype)
                        {
                            myAttrablte.myblood.curtype = lasttype;
                            myAttrablte.myblood.ChangeNameColor();
                        }
                        // Three distance tiers. With attackdistance_CXP = 30: under 20 the ship
                        // turns at 400 degrees per second toward a rotation built from the
                        // direction pointing away from the player, multiplied by a fixed
                        // quaternion; from 20 to under 30 it turns at 100 degrees per second with
                        // a different fixed quaternion; from 30 up to PatrolRange it closes in via
                        // Utils.Atan_Point_t.
                        if (Vector3.Distance(transform.position, playership.position) < myAttrablte.attackdistance_CXP / 1.5f)//近距离
                        {
                            // The far destination straight ahead keeps the agent moving while the
                            // rotation is set directly each re-plan.
                            nma.SetDestination(transform.position + transform.forward * 100);
                            Vector3 targetDir1 = transform.position - playership.position;
                            Quaternion targetRotation1 = Quaternion.LookRotation(targetDir1) * new Quaternion(1, 0, 1, 0);
                            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation1, Time.deltaTime * 400);
                        }
                        else if (Vector3.Distance(transform.position, playership.position) < myAttrablte.attackdistance_CXP)
                        {
                            nma.SetDestination(transform.position + transform.forward * 10);
                            Vector3 targetDir1 = transform.position - playership.position;
                            Quaternion targetRotation1 = Quaternion.LookRotation(targetDir1) * new Quaternion(0.5f, 0, 0.5f, 0);
                            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation1, Time.deltaTime * 100);
                        }
                        else
                        {
                            point = Utils.Atan_Point_t(transform, playership.position, myAttrablte.attackdistance_CXP);
                            nma.SetDestination(point);
                        }
                    }
                    else
                    {
                        // When the player leaves PatrolRange, only ships with a nonzero
                        // EnemyshipID revert their health-bar state and head back to initpos;
                        // otherwise the last destination stands.
                        if (myAttrablte.EnemyshipID != 0)
                        {
                            lasttype = myAttrablte.enemyshiptype;
                            if (myAttrablte.myblood.curtype != lasttype)
                            {
                                myAttrablte.myblood.curtype = lasttype;
                                myAttrablte.myblood.ChangeNameColor();
                            }
                            nma.SetDestination(initpos);
                        }
                    }
                }
                break;
            case EnemyMoveType.Patrol://呆机巡航移动类型
                if (nm.pathContainer == null)
                {
                    // Logged every tick while no path is assigned, and the ship gets no new
                    // destination.
                    print(gameObject.name + "没有路径");
                }
                else
                {
                    nma.speed = MoveSpeed;
                    if (myAttrablte.isAttack)
                    {
                        curtime += Time.deltaTime;//用每帧所用时间进行计时
                        if (curtime < waitFrame)
                        {
                            return;
                        }
                        curtime = 0;
                        if (Vector3.Distance(transform.position, playership.position) < myAttrablte.PatrolRange)
                        {
                            lasttype = EnemyShipType.Attack;
                            if (myAttrablte.myblood.curtype != lasttype)
                            {
                                myAttrablte.myblood.curtype = lasttype;
                                myAttrablte.myblood.ChangeNameColor();
                            }
                            if (Vector3.Distance(transform.position, playership.position) < myAttrablte.attackdistance_CXP / 1.5f)
                            {
                                nma.SetDestination(transform.position + transform.forward * 100);
                                Vector3 targetDir1 = transform.position - playership.position;
                                Quaternion targetRotation1 = Quaternion.LookRotation(targetDir1) * new Quaternion(1, 0, 1, 0);
                                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation1, Time.deltaTime * 400);
                            }
                            else if (Vector3.Distance(transform.position, playership.position) < myAttrablte.attackdistance_CXP)
                            {
                                nma.SetDestination(transform.position + transform.forward * 10);
                                Vector3 targetDir1 = transform.position - playership.position;
                                Quaternion targetRotation1 = Quaternion.LookRotation(targetDir1) * new Quaternion(0.5f, 0, 0.5f, 0);
                                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation1, Time.deltaTime * 100);
                            }
                            else
                            {
                                point = Utils.Atan_Point_t(transform, playership.position, myAttrablte.attackdistance_CXP);
                                nma.SetDestination(point);
                            }
                        }
                        else
                        {
                            // Out of range, the patrol ship reverts to its own type and heads for
                            // the waypoint the path mover currently targets.
                            lasttype = myAttrablte.enemyshiptype;
                            if (myAttrablte.myblood.curtype != lasttype)
                            {
                                myAttrablte.myblood.curtype = lasttype;
                                myAttrablte.myblood.ChangeNameColor();
                            }
                            nma.SetDestination(nm.pathContainer.waypoints[nm.currentPoint].position);
                        }
                    }
                }
                break;
            case EnemyMoveType.Pursuit_Atan:                                //抛物线追击
                if (!isnoAtan)
                {
                    point = Utils.Atan_Point_t(transform, playership.position, myAttrablte.attackdistance_CXP);//抛物线运动
                    // Reaching within 3 units of the arc point switches phases. With
                    // attackdistance_CXP = 20, p is a random float from 17 to 23; for example, p =
                    // 18.5 gives a target offset of (18.5, 0, 18.5) from the player, about 26.2
                    // units away horizontally.
                    if (Vector3.Distance(transform.position, point) < 3)
                    {
                        isnoAtan = true;
                        p = UnityEngine.Random.Range(myAttrablte.attackdistance_CXP-3, myAttrablte.attackdistance_CXP+3);
                    }
                }
                else
                {
                    point = playership.position + new Vector3(p, 0, p);//敌人杀手的理想射击位置
                    if (Vector3.Distance(transform.position, point) <3)
                    {
                        // Reaching the offset point switches back to the arc, so the ship
                        // alternates between the two targets.
                        isnoAtan = false;
                    }
                }
                    nma.speed = MoveSpeed;
                    // Y is forced to 0 so the agent always aims at ground level, whatever the
                    // player's height.
                    nma.SetDestination(new Vector3(point.x, 0, point.z));
                    break;
            case EnemyMoveType.Pursuit_line:
                // Within 20 units no new destination is set, so the agent finishes its previous
                // path rather than pressing closer.
                if (Vector3.Distance(playership.position, transform.position) > 20)
                {
                    nma.speed = MoveSpeed;
                    nma.SetDestination(new Vector3(playership.position.x, 0, playership.position.z));     
                }
                break;
            case EnemyMoveType.MoveTarget:
                // Vector3.zero is treated as "no target". This branch moves with the base class
                // MoveTo instead of the NavMeshAgent.
                if (targetpos != Vector3.zero)
                {
                    moveState = MoveState.NORMAL;
                    MoveTo(targetpos);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 朝目标位置转向并前进
    /// </summary>
    /// <param name="TargetPosition"></param>
    public override void MoveToTarget(Vector3 TargetPosition)
    {
        direction = TargetPosition - transform.position;
        // Y is fixed at 0.1 before converting to local space, so the ship's rotation ignores
        // height differences and gets a small constant vertical component.
        direction.y = 0.1f;
        direction = transform.InverseTransformDirection(direction);
        Rotate(direction);
        MoveForward();
    }

    bool isCollision = false;
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Ships whose CXPid template has isboo == 1 ignore player contact and keep their
            // normal movement.
            EquitTemplete et = LocalData.EquitTempleteDataArray[myAttrablte.CXPid];
            if (et.isboo == 1)
            {
                return;
            }
            isCollision = true;
            // Contact slows the ship to 0.5 while acceleration jumps to 500, so the agent reaches
            // the new low speed almost at once.
            MoveSpeed = 0.5f;
            nma.speed = 0.5f;
            nma.acceleration = 500;
        }
    }
    void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Vector3 targetDir2 = playership.position - transform.position;
            float angle2 = Vector3.Angle(targetDir2, transform.forward);
            // Under 70 degrees the player is roughly ahead: the ship halts on the spot and swings
            // its heading at 450 degrees per second. Once the player is 70 degrees or more off its
            // bow, normal steering resumes and the ship drives ahead.
            if (angle2 < 70)
            {
                MoveSpeed = 0.5f;
                nma.acceleration = 500;
                if (transform != null)
                {
                    nma.SetDestination(transform.position);
                }
                Vector3 targetDir1 = transform.position - playership.position;
                Quaternion targetRotation1 = Quaternion.LookRotation(targetDir1) * new Quaternion(1, 0, 1, 0);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation1, Time.deltaTime * 450);
            }
            else
            {
                isCollision = false;
                // Speeds come back from the template cached in Start, not from values saved before
                // the collision.
                MoveSpeed = cf_et.Speedmove;
                nma.acceleration = cf_et.Speedadd;
                nma.SetDestination(transform.position + transform.forward * 100);
            }
        }
    }
    void OnCollisionExit(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Player")
        {
            // Separating restores the same template speeds, covering the case where contact ends
            // before OnCollisionStay reached its release branch.
            isCollision = false;
            MoveSpeed = cf_et.Speedmove;
            nma.acceleration = cf_et.Speedadd;
        }
    }
}
