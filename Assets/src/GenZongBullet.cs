/*
 * A homing missile aimed at a jittered point near the Player-tagged object. After bulletStayTime
 * seconds, each physics step turns it toward that point and sets its Rigidbody velocity along its
 * forward axis while the speed grows. It is destroyed after 8 seconds, when it drops to y 0 or
 * below, or when it hits a Player or Enemy object. Each of the last two cases spawns an effect.
 */
using UnityEngine;

public class GenZongBullet : MonoBehaviour
{
    public string effectHitname;
	public int Damage;
	public float LifeTime = 5;
    public float Damping = 0.5f;        //导弹跟踪的柔和度
    public float Speed = 3000;               //前进速度
    public float SpeedMax = 5000;               //最高速度
    public float SpeedMult = 500;           //加速度
    public Vector3 Noise = Vector3.zero;    //扰动
    public float bulletStayTime;
    GameObject Target = null;                   //跟踪的目标
    GameObject CenterEyeAnchor = null;          //中控相机(VR专用)
    Vector3 TargetPos = Vector3.zero;           //目标的世界坐标
    string misses = "Ship_Miss_01_middle";
    bool beginMove = false;

    void Awake()
    {


    }

    // Use this for initialization
    void Start()
    {
        Target = GameObject.FindGameObjectWithTag("Player");
        CenterEyeAnchor = StateManager.instance.myship.GetComponent<PlayerBattle_ship>().VRCentertra.gameObject;

        Vector2 randomPos = Random.insideUnitCircle;
        // The aim point is fixed once, as a random offset within 3 units on the horizontal plane
        // and 0.2 below the player. Example: randomPos (0.5, -0.2) gives the offset (1.5, -0.2,
        // -0.6).
        TargetPos = Target.transform.position + new Vector3(randomPos.x * 3,-0.2f,randomPos.y * 3);
        // Removes the missile 8 seconds after Start, however far it has flown.
        Destroy(this.gameObject, 8);
        Invoke("StartMove", bulletStayTime);
    }
    void StartMove()
    {
        beginMove = true;
    }

    void FixedUpdate()
    {
        if (!beginMove) { return; }
        if (Target)
        {
            Quaternion rotation = Quaternion.LookRotation(TargetPos - transform.position);
            // Time.deltaTime equals the fixed step inside FixedUpdate. With Damping 0.5 and a 0.02
            // s step, each step turns 1% of the remaining angle, which gives a gentle curve.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * Damping);
        }
        // Speed is scaled by the fixed step, so Speed 3000 with a 0.02 s step gives 60 units per
        // second.
        GetComponent<Rigidbody>().velocity = new Vector3(transform.forward.x * Speed * Time.fixedDeltaTime,
              transform.forward.y * Speed * Time.fixedDeltaTime, transform.forward.z * Speed * Time.fixedDeltaTime);//给刚体添加朝向方向的速度
        // Adds independent random jitter of up to ±Noise on each axis every step. The default
        // Noise of zero adds none.
        GetComponent<Rigidbody>().velocity += new Vector3(Random.Range(-Noise.x, Noise.x),
                Random.Range(-Noise.y, Noise.y), Random.Range(-Noise.z, Noise.z));

        // Example: SpeedMult 500 adds 10 per 0.02 s step, so 3000 reaches 5000 after 4 seconds.
        // The last increment can overshoot SpeedMax.
        if (Speed < SpeedMax)
            Speed += SpeedMult * Time.fixedDeltaTime;
        // At or below y 0, the missile is replaced by a miss effect placed on the y 0 plane.
        if (this.transform.position.y <= 0)
        {
            GameObject missEffect = Instantiate(Resources.Load("Ship/Effects_Bullet/" + misses)) as GameObject;
            missEffect.transform.position = new Vector3(this.transform.position.x, 0, this.transform.position.z);
            Destroy(this.gameObject);
        }

    }

    void OnCollisionEnter(Collision other)
    {
        if (other.transform.tag == "Player")
        {
            Destroy(this.gameObject);
            // Destroy takes effect at the end of the frame, so the effect and damage calls after
            // it still run.
            InsEffect(other.contacts[0].point);
            // Damage goes to the Player object found in Start.
            Target.GetComponent<PlayerBattle_ship>().IsHurt(Damage);
        }
        else if(other.transform.tag=="Enemy"){
            Destroy(this.gameObject);
            InsEffect(other.contacts[0].point);
        }
        
    }
    public void InsEffect(Vector3 pos)
    {
        GameObject effecthit = Instantiate(Resources.Load("Ship/Effects_Bullet/" + effectHitname)) as GameObject;
        effecthit.transform.position = pos;
        effecthit.transform.localScale = Vector3.one;
    }
}
