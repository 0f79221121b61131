using UnityEngine;

/// <summary>
/// Marks the book that BookControll pages belong to.
/// </summary>
public class PageController : MonoBehaviour
{
}
