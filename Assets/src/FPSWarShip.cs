using UnityEngine;

/// <summary>
/// Enemy warship of the block-the-warships stage: fires a shell when the stage starts, and once
/// its life is gone reports its sinking to CheckManager.
/// </summary>
public class FPSWarShip : MonoBehaviour
{
    public float _Life = 100.0f;
    public GameObject _Shell;
    public Transform _FirePoint;
    public float _ShellSpeed = 20.0f;

    //发炮
    public void Fire()
    {
        GameObject obj = (GameObject)GameObject.Instantiate(_Shell, _FirePoint.position, _FirePoint.rotation);
        obj.GetComponent<Rigidbody>().velocity = _FirePoint.forward * _ShellSpeed;
    }

    public void Injured(float f)
    {
        _Life -= f;
        if (_Life <= 0)
        {
            CheckManager.GetInstance().DeleteShip(this);
        }
    }
}
