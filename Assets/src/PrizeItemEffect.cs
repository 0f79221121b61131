using UnityEngine;

/// <summary>
/// A dropped prize; meshid is the equipment or seaman id it gives.
/// </summary>
public class PrizeItemEffect : MonoBehaviour
{
    public PrizeItemType mytype;
    public int meshid;
}
