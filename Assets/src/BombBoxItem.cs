using UnityEngine;

/// <summary>
/// A floating bomb laid by Fire_HYT; power is set when it is laid.
/// </summary>
public class BombBoxItem : MonoBehaviour
{
    public int power;
}
