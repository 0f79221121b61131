using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Serialized settings per enemy type. LifeMix holds the current life and is reset from LifeMax by
/// Init.
/// </summary>
[Serializable]
/// <summary>
/// 怪物属性
/// </summary>
public class EnemyAttribute
{
    /// <summary>
    /// 最大生命值
    /// </summary>
    public float LifeMax;
    /// <summary>
    /// 攻击力
    /// </summary>
    public float AttackPower;
    /// <summary>
    /// 攻击间隔
    /// </summary>
    public float AttackInterval;
    /// <summary>
    /// 当前生命值
    /// </summary>
    public float LifeMix;
    /// <summary>
    /// 移动速度
    /// </summary>
    public float MoveSpeed;
    /// <summary>
    /// 跳跃速度
    /// </summary>
    public float JumpSpeed;
    /// <summary>
    /// 移动动画
    /// </summary>
    public AnimationClip _MoveAnimation;
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Called from EnemyBase.Start, so values edited in the Inspector before Start still count.
        LifeMix = LifeMax;
    }

}
/// <summary>
/// Boss settings; _EnemyBossState is a list of skills despite its name.
/// </summary>
[Serializable]
public class EnemyBossAttribute
{
    /// <summary>
    /// 最大生命值
    /// </summary>
    public float LifeMax;
    /// <summary>
    /// 当前生命值
    /// </summary>
    public float LifeMix;
    /// <summary>
    /// 跳跃速度
    /// </summary>
    public float _JumpSpeed;
    /// <summary>
    /// 移动速度
    /// </summary>
    public float _MoveSpeed;
    /// <summary>
    /// 受伤移动速度
    /// </summary>
    public float _InjuredSpeed;
    /// <summary>
    /// Boss技能队列
    /// </summary>
    public List<EnemyBossSkill> _EnemyBossState = new List<EnemyBossSkill>();
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Resets current life to full, as in EnemyAttribute.
        LifeMix = LifeMax;
    }
}

/// <summary>
/// Ordered list of skills for a boss; each skill refers to the next by _NextSkillId.
/// </summary>
[Serializable]
/// <summary>
/// Boss出生状态及行为
/// </summary>
public class EnemyBossState
{
    /// <summary>
    /// 动作队列
    /// </summary>
    public List<EnemyBossSkill> BossSkillList = new List<EnemyBossSkill>();
}
/// <summary>
///  BOSS技能 
/// </summary>
[Serializable]
public class EnemyBossSkill
{
    /// <summary>
    /// 技能类型
    /// </summary>
    public BossSkillType _SkillType;
    /// <summary>
    /// 技能路径
    /// </summary>
    public string _Path;
    /// <summary>
    /// 是否跳转路径
    /// </summary>
    public bool _MoveToPath;
    /// <summary>
    /// 技能ID
    /// </summary>
    public int _SkillId;
    /// <summary>
    /// 下一个技能ID
    /// </summary>
    public int _NextSkillId;
    /// <summary>
    /// 玩家技能
    /// </summary>
    public string _PlayerPath;
    /// <summary>
    /// Boss移动数据
    /// </summary>
    public MoveData _Move = new MoveData();
    /// <summary>
    /// 飞行数据
    /// </summary>
    public FlightData _Flight = new FlightData();
    /// <summary>
    /// 传送数据
    /// </summary>
    public TeleportingData _Teleporting = new TeleportingData();
    /// <summary>
    /// 召唤数据
    /// </summary>
    public CallData _CallData = new CallData();
    /// <summary>
    /// 关键点数据
    /// </summary>
    public KeyJointData _KeyJoint = new KeyJointData();
    /// <summary>
    /// 幽灵数据
    /// </summary>
    public GhostData _GhostData = new GhostData();
    /// <summary>
    /// 死亡数据
    /// </summary>
    public DeathData _DeathData = new DeathData();
}
/// <summary>
/// 瞬移数据
/// </summary>
[Serializable]
public class TeleportingData
{
    /// <summary>
    /// 路径标记
    /// </summary>
    public int _PathTag;
    /// <summary>
    /// 飞行路径动态数组
    /// </summary>
    public List<string> _PathList = new List<string>();
    /// <summary>
    /// 关键点动态数组
    /// </summary>
    public List<KeyJoint> _KeyJointList = new List<KeyJoint>();
    /// <summary>
    /// 传送光效
    /// </summary>
    public GameObject _Effect;
    /// <summary>
    /// 左飞动画
    /// </summary>
    public AnimationClip _Left;
    /// <summary>
    /// 右飞动画
    /// </summary>
    public AnimationClip _Right;
    /// <summary>
    /// 落地动画
    /// </summary>
    public AnimationClip _Landing;
    /// <summary>
    /// 受伤动画
    /// </summary>
    public AnimationClip _Injured;
    /// <summary>
    /// 搜索路径
    /// </summary>
    public string _InjuredPath;
    /// <summary>
    /// 路径开始时间 -- 逻辑
    /// </summary>
    public float _PathStartTime;
    /// <summary>
    /// 路径结束时间 -- 逻辑
    /// </summary>
    public float _PathEndTime;
    /// <summary>
    /// 开始时间 -- 动画
    /// </summary>
    public float _StartTime;
    /// <summary>
    /// 时间长度 -- 动画
    /// </summary>
    public float _TimeLong;
    /// <summary>
    /// 结束时间 -- 动画
    /// </summary>
    public float _EndTime;
    /// <summary>
    /// 停留时间
    /// </summary>
    public float _Interval;
}
/// <summary>
/// 召唤数据
/// </summary>
[Serializable]
public class CallData
{
    /// <summary>
    /// 召唤动画
    /// </summary>
    public AnimationClip _CallAnimation;
    /// <summary>
    /// 召唤间隔时间
    /// </summary>
    public float _CallInterval;
    /// <summary>
    /// 怪物规则
    /// </summary>
    public List<int> _WaveIDList = new List<int>();
    /// <summary>
    /// 存活时间（盛行时间）
    /// </summary>
    public float _CallLife;
}
/// <summary>
/// 关键动作数据
/// </summary>
[Serializable]
public class KeyJointData
{
    /// <summary>
    /// 激活状态
    /// </summary>
    public bool _State;
    /// <summary>
    /// 关键点路径动态数组
    /// </summary>
    public List<KeyJoint> _KeyJointList = new List<KeyJoint>();
    /// <summary>
    /// 开始时间 -- 动画
    /// </summary>
    public float _StartTime;
    /// <summary>
    /// 时间长度 -- 动画
    /// </summary>
    public float _TimeLong;
    /// <summary>
    /// 结束时间 -- 动画
    /// </summary>
    public float _EndTime;
    /// <summary>
    /// 发生次数
    /// </summary>
    public int _Number;
    /// <summary>
    /// 关键点攻击动画
    /// </summary>
    public AnimationClip _Attack;
    /// <summary>
    /// 关键点受到伤害动画
    /// </summary>
    public AnimationClip _Injured;
    /// <summary>
    /// 搜索路径
    /// </summary>
    public string _InjuredPath;
}

/// <summary>
/// 关键点数据
/// </summary>
[Serializable]
public class KeyJoint
{
    /// <summary>
    /// 关键点移动路径
    /// </summary>
    public Transform _KeyTransfom;
    /// <summary>
    /// 关键点生命
    /// </summary>
    public float _KeyLife;
}

/// <summary>
/// Time window inside an attack clip. EnemyCorpse waits _StartTime before sampling the arm and
/// treats _EndTime as the hit moment, with negative values clamped to 0.
/// </summary>
[Serializable]
/// <summary>
/// 动画数据
/// </summary>
public class SkillAnimation
{
    /// <summary>
    /// 开始时间
    /// </summary>
    public float _StartTime;
    /// <summary>
    /// 结束时间
    /// </summary>
    public float _EndTime;
    /// <summary>
    /// 动画
    /// </summary>
    public AnimationClip _Animetion;
}
