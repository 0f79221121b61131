/*
 * Moves a pooled bullet and lets its first collision act on whatever hittable component it meets.
 * It then returns itself to the player's pool and shows a pooled impact effect. A bullet that hits
 * nothing is returned 0.5 seconds after it is enabled.
 */
using UnityEngine;

public class FPSBullet:MonoBehaviour
{
	public Rigidbody _Rigidbody;
	public float _Speed = 1500f;
	public GameObject _Effect;
	public Vector3 _EffPosition;
	public Transform _Transform;
	public GameObject _GameObject;
	/// <summary>
	/// 表示子弹是否击中敌人。
	/// </summary>
	public bool _Hit = true;
	public ParticleSystem _ParticleSystem;
	void Awake ()
	{
		_Hit = true;
		_Transform = transform;
		_GameObject = gameObject;
		_Rigidbody = gameObject.GetComponent<Rigidbody> ();
	}

	private void Start ()
	{
        
	}
	private void Update ()
	{
		// Adds to the velocity every frame rather than setting it, so the bullet keeps speeding up
		// along its facing at _Speed units per second squared. At 60 fps that is 25 units/s more
		// each frame.
		_Rigidbody.velocity += transform.forward * Time.deltaTime * _Speed;

       
	}
	//激活子弹
	private void OnEnable ()
	{
		_ParticleSystem.Play ();
		Invoke ("RecoveryBullet", 0.5f);
	}
	/// <summary>
	/// 回收子弹
	/// </summary>
	private void RecoveryBullet ()
	{
		// A bullet already disabled by a collision was handed back at that point, so this check
		// stops the timeout from returning it a second time.
		if (_GameObject.activeSelf) {
			gameObject.SetActive (false);

			FPSPlayer.GetInstance ().RecoveryBullet (this);
		}
	}
	/// <summary>
	/// 设置弹壳效果的位置。
	/// </summary>
	public void NewEff ()
	{
		// Takes the first free effect in the player's list and removes it, and
		// FPSBulletEffect.RecoveryEffect hands it back later. The list must not be empty when a
		// bullet hits.
		FPSPlayer.GetInstance ()._BulletEffect [0]._Transform.position = transform.position;
		FPSPlayer.GetInstance ()._BulletEffect [0]._Transform.localScale = Vector3.one;
		FPSPlayer.GetInstance ()._BulletEffect [0]._GameObject.SetActive (true);
		FPSPlayer.GetInstance ()._BulletEffect.RemoveAt (0);
	}
	public void SetEffPois(Vector3 pos){
		_EffPosition = pos;
	}
	/// <summary>
	/// 子弹的碰撞回调
	/// </summary>
	/// <param name="collision">Collision.</param>
	private void OnCollisionEnter (Collision collision)
	{
		// Other bullets are ignored and do not use up the hit.
		if (collision.gameObject.tag == "Bullet") {
			return;
		}
		if (!_Hit) {
			return;
		}


		// FPSOpenFire.NewBullet sets _Hit back to true each time it fires a pooled bullet, so every
		// shot registers one hit.
		_Hit = false;
		// The checks are independent, so an object carrying several of these components gets every
		// matching reaction from the one hit.
		if (collision.gameObject.GetComponent<FPSEenmyInjuredSites>()) {
			collision.gameObject.GetComponent<FPSEenmyInjuredSites>().DeleteEnemy();
		}
		if (collision.gameObject.GetComponent<FPSKeyJoint>()) {
			collision.gameObject.GetComponent<FPSKeyJoint> ().Hit (FPSPlayer.GetInstance ()._Attribute.AttackPower);
		}
		if (collision.gameObject.GetComponent<GhostHeadCollider>()) {
			collision.gameObject.GetComponent<GhostHeadCollider> ()._GhostHead.BeAttacked (FPSPlayer.GetInstance ()._Attribute.AttackPower);
		}
		if(collision.gameObject.GetComponent<FPSShell>()){
			collision.gameObject.GetComponent <FPSShell>().DeleteShell();
		}
        if (collision.gameObject.GetComponent<EnemySoulBox>())
        {
            collision.gameObject.GetComponent<EnemySoulBox>().SetInjured(FPSPlayer.GetInstance()._Attribute.AttackPower);
        }
		if(collision.gameObject.GetComponent<FPSWarShip>()){
			// Warships take FPSNavalBattle's attack power, while the other damage calls here use
			// the player's.
			collision.gameObject.GetComponent<FPSWarShip>().Injured (FPSNavalBattle.GetInstance ()._Attribute.AttackPower);
		}
		if(collision.gameObject.GetComponent<FPSBox>()){			
			collision.gameObject.GetComponent<FPSBox>().Injured();
		}
		if(collision.gameObject.GetComponent<CheckStart>()){			
			collision.gameObject.GetComponent<CheckStart>().Injured();
		}
		if(collision.gameObject.GetComponent<FPSHumanSkeletonBOX>()){
			
			collision.gameObject.GetComponent <FPSHumanSkeletonBOX>().setpos(transform.position);
		}
		if(collision.gameObject.GetComponent<FPSNPCBox>()){			
			collision.gameObject.GetComponent<FPSNPCBox>().SetInjured();
		}
		NewEff ();
		gameObject.SetActive (false);
		_ParticleSystem.Stop ();
		FPSPlayer.GetInstance ().RecoveryBullet (this);
	}
}
