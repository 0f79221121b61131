/// <summary>
/// Damage stage of an enemy ship; Normal is 0, so a new ship is in no smoke stage yet.
/// </summary>
public enum ShipBloodtype
{
    Normal,
    Slight,
    Midle,
    Damage,
    Die
}
