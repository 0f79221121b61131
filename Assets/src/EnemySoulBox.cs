using UnityEngine;

public class EnemySoulBox : MonoBehaviour
{
    public EnemySoul _Soul;

    // Use this for initialization
    void Start()
    {

    }
    public void SetInjured(float hurt)
    {
        // Any hit destroys the soul; the damage value is ignored.
        _Soul.DeleteEnemy();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
