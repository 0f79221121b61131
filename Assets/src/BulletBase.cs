/*
 * Pooled projectile that keeps its collider off until it is clear of the firing ship. On a hit, or
 * on dropping below y = 0, it spawns a pooled impact or splash effect and returns itself to
 * CacheManager. OnEnable arms a timeout of destroyTime seconds. HideThis is the shared exit for
 * timeout, collision and splash: it cancels that timeout, turns the collider off and pushes the
 * object back to the pool. The hit effect depends on mytype, with the prefab name taken from
 * effectHitname or, for turrets, from the ship's TurretFire data.
 */
using UnityEngine;

public class BulletBase : MonoBehaviour {
		
	public float speed;//子弹速度
    public int myattack;//子弹攻击力
    public BulletType mytype;//子弹类型

    private BoxCollider mybc;

	public float destroyTime = 5f;//子弹存活时间

    //CXP显示的变量
    public int equitid;
    public float damage;//子弹伤害
    public string effectHitname;

    public Transform ship;
    private string misses = "Ship_Miss_01_middle";


    // Use this for initialization
    void Start () 
	{
        // Start runs once per object, not on each pool reuse; for later reuses HideThis switches
        // the collider off instead.
        mybc = GetComponent<BoxCollider>();
        mybc.enabled = false;
	}

    // Runs on every pop from the pool, not only the first, so each shot gets its own timeout.
    void OnEnable()
    {
        Invoke("HideThis", destroyTime);
    }
	
	// Update is called once per frame
	void Update () 
	{
        // The collider comes on only beyond 1.5 units from ship, so a fresh bullet cannot hit the
        // hull that fired it; with ship null it stays off.
        if (null != ship && Vector3.Distance(transform.position, ship.position) > 1.5f)
        {
            mybc.enabled = true;
        }
        // Falling below the water plane counts as a miss: the splash is placed at the bullet's x
        // and z but at height 0.
        if(transform.position.y<0)
        {
          GameObject obj=null;
          CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + misses, out obj);
            obj.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            this.HideThis();
        }
        // Keeps the current facing but rebuilds the rotation with world Z as the up hint, which
        // resets any roll.
        transform.LookAt(transform.position + transform.forward, Vector3.forward);
    }

    void OnCollisionEnter(Collision other)
    {
        // A ground hit shows the same miss splash as falling below y = 0, flattened to height 0.
        if (other.gameObject.tag == "ground")
        {
            GameObject obj = null;
            CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + misses, out obj);
            obj.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            this.HideThis();
        }
		else
		{
            // Any other collision places the hit effect at the first contact point.
            InsEffect(other.contacts[0].point);
            HideThis();
		}
    }

    /// <summary>
    /// CSP and HYT pop no effect and leave obj null, so nothing is placed for them; Turret reads
    /// its effect name from the firing ship's TurretFire.
    /// </summary>
    public void InsEffect(Vector3 pos)
    {
		GameObject obj = null;
        switch(mytype)
        {
            case BulletType.CSP:
                break;
            case BulletType.CXP_Left:
                CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + effectHitname, out obj);
                //显示爆炸预制
                break;
            case BulletType.CXP_Left_Empty:
                CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + effectHitname, out obj);
                break;
            case BulletType.CXP_Right:
                CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + effectHitname, out obj);
                //显示爆炸预制
                break;
            case BulletType.CXP_Right_Empty:
                CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + effectHitname, out obj);
                break;
            case BulletType.LD:
                CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + effectHitname, out obj);
                break;
            case BulletType.PJP_Left:
                CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + effectHitname, out obj);
                //显示爆炸预制
                break;
            case BulletType.PJP_Right:
                CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + effectHitname, out obj);
                //显示爆炸预制
                break;
            case BulletType.HYT:
                break;
            case BulletType.Turret:
                CacheManager.instance.PopFromCache( ship.GetComponent<TurretFire>().turretData.FireEffect, out obj);
                break;
        }
        if (null == obj) return;
        obj.transform.position = pos;
        obj.transform.localScale = Vector3.one;
    }

    //隐藏
    private void HideThis()
    {
        // Cancelling first stops the pending timeout from OnEnable from hiding this shot a second
        // time after a collision has already done so.
        CancelInvoke("HideThis");
        if (GetComponent<BoxCollider>())
        {
            GetComponent<BoxCollider>().enabled = false;
        }
        // Rotation is zeroed before pooling so the next pop starts from a neutral orientation.
        gameObject.transform.eulerAngles = Vector3.zero;
        CacheManager.instance.PushToCache(gameObject);
        gameObject.SetActive(false);
    }
}
