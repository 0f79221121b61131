using UnityEngine;
using System;

/// <summary>
/// 死亡数据
/// </summary>
[Serializable]
public class DeathData
{
    /// <summary>
    /// 死亡动画
    /// </summary>
    public AnimationClip _DeathAnimation;
    /// <summary>
    /// 死亡时间，0 时用动画长度
    /// </summary>
    public float _DeathTime;
}
