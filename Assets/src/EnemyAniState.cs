/// <summary>
/// Values are indexes into EnemyBase._AniName: attack_01, jump_idle_01 (hovering in battle), idle_01.
/// </summary>
public enum EnemyAniState
{
    ATTACK1 = 0,
    BATTLE = 11,
    IDLE = 9
}
