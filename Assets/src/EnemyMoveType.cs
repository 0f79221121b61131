/// <summary>
/// How an enemy moves: standing still, patrolling, pursuing, or moving to a target.
/// </summary>
public enum EnemyMoveType
{
    Stay,
    Patrol,
    Pursuit_Atan,
    Pursuit_line,
    MoveTarget
}
