using UnityEngine;

/// <summary>
/// Health bar over an enemy ship or a gate: keeps the remaining fraction of health, colours the
/// name by the ship type and turns toward lookattgarget.
/// </summary>
public class BloodLine : MonoBehaviour
{
    public EnemyShipType curtype;
    public int id;
    public Transform lookattgarget;
    /// <summary>
    /// Remaining health, hp / full.
    /// </summary>
    public float blood = 1;
    public Color namecolor;

    void Start()
    {
        ChangeNameColor();
    }

    void Update()
    {
        if (lookattgarget != null)
        {
            transform.LookAt(lookattgarget);
        }
    }

    public void SetBloodLine(int hp, int full)
    {
        blood = (float)hp / full;
    }

    /// <summary>
    /// Red for ships that attack, green for peaceful ones, white for neutral ones.
    /// </summary>
    public void ChangeNameColor()
    {
        if (curtype == EnemyShipType.Attack || curtype == EnemyShipType.AttackWait)
        {
            namecolor = Color.red;
        }
        else if (curtype == EnemyShipType.Peace)
        {
            namecolor = Color.green;
        }
        else
        {
            namecolor = Color.white;
        }
    }
}
