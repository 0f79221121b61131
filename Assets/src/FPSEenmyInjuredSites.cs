using UnityEngine;
/// <summary>
/// 敌人受伤害的点。
/// </summary>
public class FPSEenmyInjuredSites : MonoBehaviour
{
    public EnemyBase _EnemyBase;
    // Use this for initialization
    void Start()
    {

    }
    public void DeleteEnemy()
    {
        // Passes this object's name so the enemy knows which body part was hit.
        _EnemyBase.DeleteEnemy(gameObject.name);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
