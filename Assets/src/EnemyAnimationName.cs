/// <summary>
/// Enemy animation clips; numbered suffixes name alternate variants of one action.
/// </summary>
public enum EnemyAnimationName {
    ATTACK_1,
    ATTACK_2,
    ATTACK_3,
    DEATH_1,
    DEATH_2,
    DEATH_3,
    DEATH_4,
    DEATH_5,
    DOWN_1,
    IDLE,
    JUMP_1,
    JUMPIDLE_1,
    RUN_1,
    RUN_2,
    RUN_3
}
