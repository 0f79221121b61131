/// <summary>
/// How PlayerShipMove drives the player ship.
/// </summary>
public enum PlayerMoveType
{
    Contorl,
    Stay,
    MoveTarget,
    Follow,
    ForwardMove
}
