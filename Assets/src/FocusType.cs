using UnityEngine;
using System.Security.Cryptography;

/// <summary>
/// People is 0 and the default; each member's own comment names its target.
/// </summary>
public enum FocusType
{
    People, //读表
    equit,  //装备
    equitUI,  //装备UI
    item,
    attackpoint,//攻击点
    bomb,  //炸弹光圈
    ChangeScene, //切换场景准心
    Gold, //金币
    ChangeEquit, //更改装备高亮
    UIPoint //射线射到的点
}
