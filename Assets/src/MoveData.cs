using UnityEngine;
using System;

/// <summary>
/// Boss移动数据
/// </summary>
[Serializable]
public class MoveData
{
    /// <summary>
    /// 是否播放笑声
    /// </summary>
    public bool _HAHAState;
    /// <summary>
    /// 开始动画
    /// </summary>
    public AnimationClip _Start;
    /// <summary>
    /// 路径
    /// </summary>
    public string _Path;
    /// <summary>
    /// 速度
    /// </summary>
    public float _Speed;
    /// <summary>
    /// 开始时间
    /// </summary>
    public float _StartTime;
    /// <summary>
    /// 跑动画
    /// </summary>
    public AnimationClip _Run;
    /// <summary>
    /// 结束动画
    /// </summary>
    public AnimationClip _End;
    /// <summary>
    /// 结束时间
    /// </summary>
    public float _EndTime;
}
