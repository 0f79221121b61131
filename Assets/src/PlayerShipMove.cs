/*
 * Runs the player ship's per-update movement, doing nothing unless StateManager.instance.isControl
 * is set, and otherwise branching on playermovetype. In Contorl mode during GameState.War, the
 * Horizontal and Vertical axes steer, accelerate and brake the ship, fire rudder animation
 * triggers and advance a tutorial step kept in PlayerPrefs. The other modes hand targetpos to
 * inherited movement methods or copy it straight into the position. Start must run before the
 * Contorl branch, because that branch dereferences the cached PlayerBattle_ship.
 */
using UnityEngine;

public class PlayerShipMove : ShipMove
{
    /// <summary>
    /// Cached once in Start; the Contorl branch dereferences it without a null check.
    /// </summary>
    PlayerBattle_ship mybattleship;//船身脚本，用于控制速度面板
    /// <summary>
    ///     移动类型
    /// </summary>
    public PlayerMoveType playermovetype = PlayerMoveType.Contorl;

    /// <summary>
    ///     目标位置
    /// </summary>
    public Vector3 targetpos = Vector3.zero;

    void Start()
    {
        //获取船身挂上的脚本
        mybattleship = transform.GetComponent<PlayerBattle_ship>();
    }

    /// <summary>
    ///     脚本更新执行
    /// </summary>
    public override void CustomUpdate()
    {
        // While control is off, nothing here runs, so Velocity keeps its last value.
        if (!StateManager.instance.isControl)
            return;
        switch (playermovetype)
        {
            //静止状态
            case PlayerMoveType.Stay:
                Velocity = 0;
                break;
            //控制类型
            case PlayerMoveType.Contorl:
                if (StateManager.instance.gamestate == GameState.War)
                {
                    float h = Input.GetAxis("Horizontal");//A D
                    float v = Input.GetAxis("Vertical");//W S
                    // Any horizontal input clamps Velocity up to at least 0.3, moves forward and
                    // clears AutoMove, so the ship always makes way while turning; Velocity 0.1
                    // becomes 0.3.
                    if (h != 0)
                    {
                        if (h > 0)
                        {
                            //判断面板存在
                            if (null != mybattleship.ChuanDuoAni)
                            {
                                mybattleship.ChuanDuoAni.SetTrigger("right");//右转
                            }
                            Rotate(Vector3.right);
                            // The tutorial step advances 0 to 1 only on a left turn and 1 to 2
                            // only on a right turn, so reaching 2 needs a left turn first.
                            if (PlayerPrefs.GetInt("teachingmove") == 1)
                            {
                                //转完弯就开始
                               PlayerPrefs.SetInt("teachingmove", 2);//记录转弯 
                            }

                        }
                        else
                        {
                            if (null != mybattleship.ChuanDuoAni)
                            {
                                mybattleship.ChuanDuoAni.SetTrigger("left");//左转
                            }
                            Rotate(-Vector3.right);
                            if (PlayerPrefs.GetInt("teachingmove") == 0)
                            {
                                //转完弯就开始
                                PlayerPrefs.SetInt("teachingmove", 1);//记录转弯 
                            }
                        }
                        if (Velocity < 0.3f)
                        {
                            Velocity = 0.3f;
                        }
                        MoveForward();
                        AutoMove = false;
                    }
                    else
                    {
                        StopRotate();
                    }


                    if (v != 0)
                    {
                        if (v > 0)
                        {
                            // The limit is checked before adding, so speed can pass v * MoveSpeed
                            // by one step: with MoveSpeed 10, v 0.5 and MoveAddSpeed 1, Velocity
                            // 4.95 becomes 5.05.
                            if (Velocity <= v * MoveSpeed)
                            {
                                Velocity += MoveAddSpeed / 10;
                            }
                            MoveForward();

                            if (AutoMove)
                            {
                                AutoMove = false;
                                StopRotate();
                            }
                        }
                        else
                        {
                            // Reverse input brakes at twice the acceleration rate and does not
                            // call MoveForward.
                            if (Velocity > 0)
                            {
                                Velocity -= MoveAddSpeed / 5;
                            }
                        }
                    }
                    // With no input, the ship slows by one step and both movement and rotation are
                    // stopped.
                    if (h == 0 && v == 0)
                    {
                        if (null != mybattleship.ChuanDuoAni)
                        {
                            mybattleship.ChuanDuoAni.SetTrigger("idle");//停止
                        }
                        if (Velocity > 0)
                        {
                            Velocity -= MoveAddSpeed / 10;
                        }
                        StopMove();
                        StopRotate();
                        if (AutoMove)
                        {
                            AutoMove = false;
                            StopRotate();
                        }
                    }
                }
                else
                {
                    // Outside war, input is ignored and the ship only loses speed.
                    if (Velocity > 0)
                    {
                        Velocity -= MoveAddSpeed / 10;
                    }
                }
                break;
            //追随类型
            case PlayerMoveType.MoveTarget:
                MoveTo(targetpos);
                break;
            //跟随类型  角色
            case PlayerMoveType.Follow:
                // Follow copies targetpos every update with no smoothing or rotation.
                transform.position = targetpos;
                break;
            //自动航行类型
            case PlayerMoveType.ForwardMove:
                MoveToTarget(targetpos);
                break;
            default:
                break;
        }
    }
    /// <summary>
    ///     自动航行
    /// </summary>
    /// <param name="TargetPosition">指定的目标位置.</param>
    public override void MoveToTarget(Vector3 TargetPosition)
    {
        Vector3 dir = TargetPosition - transform.position;
        // The height difference is replaced by a fixed 0.1 before converting to local space.
        dir.y = 0.1f;

        direction = transform.InverseTransformDirection(dir);

        // The ship moves forward only when the target lies within 60 degrees of its local forward;
        // a target straight behind gives about 180, so it stops and just rotates.
        if (Vector3.Angle(direction, Vector3.forward) < 60)
        {
            MoveForward();
        }
        else
        {
            StopMove();
        }
        Rotate(direction);

        // This length includes the fixed 0.1 height, so it can never be below 0.1.
        if (direction.magnitude < distanceship)
        {
            AutoMove = false;
            StopMove();
            StopRotate();
        }
    }
}
