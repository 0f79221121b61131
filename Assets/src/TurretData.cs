/*
 * Serializable tuning values and live health for one turret, set in the Inspector and read by
 * TurretFire. FullHP is copied from Hp in TurretFire.Awake and is the base for the smoke
 * thresholds. IsDie is true at Hp 0 or below, and horizontal turning is on for any non-zero
 * H_AngleRange.
 */
using UnityEngine;
using System;

[Serializable]
public class TurretData
{
    public int Hp = 1000;               //炮台血量
    public int Attack = 1000;           //炮台单次伤害值
    public int Defense = 0;             //炮台防御力

    public float RadarDistance = 40f;   //炮台雷达范围，该范围仅用于查找玩家目标，并不具备任何攻击性
    public float AttackDistance = 30f;  //炮台攻击半径
    public float H_AngleRange = 45;     //炮台水平旋转角度
    public float V_AngleRange = 45;     //炮台垂直旋转角度
    public float FireTime = 2f;         //炮台开火CD（单位：秒）
    public float AttackForce = 30f;     //炮弹飞行时速度

    public bool V_CanRotation = false;  //炮台能否上下旋转

    public GameObject FireEffect;       //炮台开火特效
    public GameObject Bullet;           //炮弹预制
    public GameObject DieEffect;        //炮台死亡特效

    public bool Bullet_Use_Gravity = true;//炮弹是否受重力

    private int fullHp;

    public int FullHP { get { return fullHp; } set { fullHp = value; } }
    public bool IsHCanMove
    {
        get { return H_AngleRange != 0 ? true : false; }
    }
    public bool IsVCanMove
    {
        get { return V_CanRotation; }
    }
    public bool IsDie { get { return Hp <= 0 ? true : false; } }
}
