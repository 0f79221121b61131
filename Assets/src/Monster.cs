/*
 * A monster that attacks the player on contact and takes bullet damage, with smoke effects shown
 * by remaining health. When the player enters its trigger, AttackFunc is added to the base timer
 * and the timer starts; on exit the timer stops and is cleared. Collisions and triggers set
 * other_GameObject, which AttackFunc and DamageFunc read, so those two must run only after it is
 * set. On death it spawns dieEffect, destroys itself after 0.1 seconds and raises
 * ChangeSceneEvent.
 */
using UnityEngine;

[System.Serializable]
public class SmokeInfo {
	public Transform EffectTransform;
	public float start;
	public float end;
}

public class Monster : MonsterBase {
	protected GameObject other_GameObject;

	public SmokeInfo[] smokeInfo;
	public GameObject dieEffect;
	public UnityEngine.Events.UnityEvent ChangeSceneEvent;
	//长卷风特效（防守当开启斩和守时，怪物不进攻）
	public GameObject longjuanfengEffect;
	
	public void Start () {
		base.Start ();
		CloseSmoke();
		LongJuanFengActive(false);
	}

	void Update () {
		base.Update ();
	}

	/// <summary>
	/// 死亡执行方法
	/// </summary>
	public override void DieFunc(){
		base.DieFunc ();

		Invoke("CloseSmoke",0.5f);

		GameObject go = (GameObject)Instantiate(dieEffect);

		go.transform.localEulerAngles = new Vector3(0,0,0);
		go.transform.localScale = new Vector3(1,1,1);
		go.transform.position = transform.position;

		Destroy(gameObject,0.1f);
		
		if(ChangeSceneEvent != null){
			ChangeSceneEvent.Invoke();
		}
	}

	/// <summary>
	/// 攻击执行方法
	/// </summary>
	public override void AttackFunc(){
		base.AttackFunc ();

		if (other_GameObject.tag == "Player") {
			PlayerBattle_ship ship = other_GameObject.GetComponent<PlayerBattle_ship>();

			// Damage is Attack minus the ship's defense; zero or less means no flash and no hurt.
			int damage = Attack-ship.defense;
			if(damage > 0){
				FlashRed.instance.BloodFlash();
				ship.IsHurt(damage);
			}
		}
	}

	/// <summary>
	/// 收到伤害执行方法
	/// </summary>
	public override void DamageFunc(){
		base.DamageFunc ();

		BulletBase bullet = other_GameObject.GetComponent<BulletBase> ();
		// For example, bullet attack 30, Defense 10 and Hp 50: Hp falls to 30, then 10, then -10,
		// and DieFunc runs. The Hp > 0 check blocks any further damage after that.
		int dam = bullet.myattack - Defense;
		if (dam > 0 && Hp > 0) {
			Hp-=dam;
			PlaySmoke();

			if(Hp <=0){
				DieFunc();
			}
		}
	}


	protected void CloseSmoke()
	{
		if(smokeInfo != null && smokeInfo.Length > 0){
			for(int i=0;i<smokeInfo.Length;i++){
				smokeInfo[i].EffectTransform.gameObject.SetActive(false);
			}
		}
	}

	protected void PlaySmoke()
	{
		if(smokeInfo == null || smokeInfo.Length <= 0){
			return;
		}

		int HP = Hp;
		int fullHP = FullHP;
		for(int i=0;i<smokeInfo.Length;i++){
			// For example, FullHP 100, start 0.2 and end 0.5 show the effect for HP 20 through 49.
			bool isShow = HP >= fullHP * smokeInfo[i].start && HP < fullHP*smokeInfo[i].end;
			smokeInfo[i].EffectTransform.gameObject.SetActive(isShow);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player") {
			//设置物体
			other_GameObject = other.gameObject; 
			//设置长卷风
			LongJuanFengActive(true);
			// += adds AttackFunc again on every entry; exit sets timerFunc to null, which drops
			// every handler.
			timerFunc += AttackFunc;
			StartTimer();
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player") {
			other_GameObject = null;
			//重置长卷风
			LongJuanFengActive(false);
			StopTimer();
			timerFunc = null;
		}
	}
	
	void LongJuanFengActive(bool b=false)
	{
		if(longjuanfengEffect != null){
			longjuanfengEffect.SetActive(b);
		}
	}
	
	void OnCollisionEnter(Collision other){
		other_GameObject = other.gameObject;
		//和玩家发生碰撞
		if(other_GameObject.tag == "Player") {
			//触发攻击函数
			AttackFunc();
		}

		// Both tags count as bullets, and the object needs a BulletBase component for DamageFunc
		// to read myattack.
		if(other_GameObject.tag == "Bullet_CXP"||other_GameObject.tag == "Bullet_CSP"){
				//子弹打中了小怪
				DamageFunc();
		}
	}

    public void ChangeNextScene()
    {
        SceneManager.instance.GoToNextScene();
    }
}
