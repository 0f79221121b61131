using UnityEngine;
using System;

/// <summary>
/// 幽灵数据
/// </summary>
[Serializable]
public class GhostData
{
    /// <summary>
    /// 召唤幽灵动画
    /// </summary>
    public AnimationClip _GhostAnimation;
    /// <summary>
    /// 幽灵数量
    /// </summary>
    public int _GhostDataNumber;
    /// <summary>
    /// 幽灵预设
    /// </summary>
    public GameObject _GhostNode;
}
