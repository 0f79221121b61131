/*
 * Plain data for a role: id, name and three integer stats.
 */
using UnityEngine;

public class Role
{
    public int id;
    public string name;
    public int shengming;//生命
    public int gongji;//攻击
    public int fangyu;//防御
}
