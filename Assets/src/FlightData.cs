using System;

/// <summary>
/// 飞行数据
/// </summary>
[Serializable]
public class FlightData
{
    /// <summary>
    /// 飞行路径
    /// </summary>
    public string _Path;
    /// <summary>
    /// 飞行速度
    /// </summary>
    public float _Spedd;
}
