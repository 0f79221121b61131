using UnityEngine;

/// <summary>
/// Hit box of a ghost head; bullets that hit it damage _GhostHead.
/// </summary>
public class GhostHeadCollider : MonoBehaviour
{
    public EnemyGhostHead _GhostHead;
}
