/// <summary>
/// Npc is 0 and the default; only Enemy ships fire.
/// </summary>
public enum PlayerType
{
    Npc,
    Player,
    PlayerTemplete,
    PlayerShipWar,
    Enemy
}
