using UnityEngine;

/// <summary>
/// Base for ray targets that are clicked with their own key as well as Space.
/// </summary>
public class KeyCodeBase : MonoBehaviour
{
    public KeyCode KeyCode;
}
