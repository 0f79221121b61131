using UnityEngine;

/// <summary>
/// A shell fired by an FPSWarShip; shooting it removes it.
/// </summary>
public class FPSShell : MonoBehaviour
{
    public void DeleteShell()
    {
        Destroy(gameObject);
    }
}
