/// <summary>
/// What a dropped prize gives: equipment or a seaman.
/// </summary>
public enum PrizeItemType
{
    equit,
    seaman
}
