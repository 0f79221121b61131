/// <summary>
/// What a TriggerOBJ does when the player enters it.
/// </summary>
public enum TriggerType
{
    ChangeScence,
    GetEquit,
    InsBoss01,
    Qizi
}
