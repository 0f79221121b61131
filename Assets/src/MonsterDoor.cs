/*
 * A door boss driven by MonsterDoorManager. It takes bullet damage only after the manager marks
 * its level started, and it updates a BloodLine child on each hit. On death it triggers the door's
 * Die animation, moves its collider centre, advances the manager and records its level as
 * finished; index 2 also disables effect and asks the manager to change scene. StartBuildTurret
 * activates the guard turrets two seconds later, once.
 */
using UnityEngine;
using System.Collections;

public class MonsterDoor:Monster {
	public int index;
	private bool isOpenTurrets;
	
	public GameObject DoorGameObject;
	public GameObject[] GuardTurrets;
	public GameObject turretBottom;
    public GameObject effect;
    public BloodLine myline;
	
	void Start () {
		base.Start ();
        // Needs a child named BloodLine that has a BloodLine component.
        myline = transform.FindChild("BloodLine").GetComponent<BloodLine>();
	}

	void Update () {

	}

	public override void DamageFunc(){
		base.DamageFunc ();
	}

	/// <summary>
	/// Does not call base, so Monster's die effect, self-destroy and ChangeSceneEvent do not run
	/// for a door.
	/// </summary>
	public override void DieFunc(){
		//不播放烟雾预设 否则烟雾会一直播放 造成烟雾一直在发射炮弹的地方
		Invoke ("CloseSmoke",0.5f);

		DoorGameObject.GetComponent<Animator>().SetTrigger("Die");
		GetComponent<BoxCollider>().center = new Vector3(0,-0.6f,0);
		MonsterDoorManager.instance.Add();
		MonsterDoorManager.instance.LevelFinish[index] = true;
		
		if(index == 2){
            effect.SetActive(false);
			MonsterDoorManager.instance.GoNextScene();
		}
	}

	public void StartBuildTurret(){
		StartCoroutine("BuildTurret");
	}

	public IEnumerator BuildTurret(){
		yield return new WaitForSeconds(2);

		if(!isOpenTurrets){
			foreach(GameObject turret in GuardTurrets){
				if(turret != null && !turret.activeSelf){
					turret.SetActive(true);
				}
			}
			
			isOpenTurrets = true;
		}
	}


	/// <summary>
	/// Bullet hits go to Damage; contact with the player does not attack here.
	/// </summary>
	void OnCollisionEnter(Collision other){
        other_GameObject = other.gameObject;

		if (other_GameObject.tag == "Bullet_CXP" || other_GameObject.tag == "Bullet_CSP") {
            Damage();
		}
	}

	/// <summary>
	/// Ensures DieFunc runs only once for this door.
	/// </summary>
	bool dead;
    public void Damage(){
        BulletBase bullet = other_GameObject.GetComponent<BulletBase>();
        // Hits that arrive before the manager starts this door's level are ignored.
        if (MonsterDoorManager.instance.LevelStart[index]&&Hp >0) {
				int dam = bullet.myattack - Defense;
            if (dam > 0) {
                    Hp -= dam;
                    myline.SetBloodLine(Hp, FullHP);
					if(Hp <=0 && !dead){
						DieFunc();
						dead = true;
					}
            }
        }
    }
}
