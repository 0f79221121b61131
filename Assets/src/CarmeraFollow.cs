/*
 * Single-instance camera rig that tracks the player ship's Camera_point, easing toward it each
 * frame. While joystick button 2 is held, it eases toward that point plus offsetfollow instead.
 * StateManager.instance.myship must be set before this Start runs. In follow mode it also
 * schedules HideCF every frame until HideCF has hidden the ship's mycf object once.
 */
using UnityEngine;

public class CarmeraFollow : MonoBehaviour {
	
	public static CarmeraFollow instance;
	public Transform followtaget;
	public Vector3 offsetfollow;//相机高宽长
	Vector3 startpos;
	Vector3 endpos;
	
	Transform OneCamera;
	
	bool onetime;
	
	public bool change;//是否切换视角
	
	// Use this for initialization
	void Awake () {
		instance = this;
	}
	
	void Start () {
		
		OneCamera = StateManager.instance.myship.GetComponent<PlayerBattle_ship>().Camera_point;
		followtaget = OneCamera;
		startpos = followtaget.position;
		endpos = startpos + offsetfollow;

        followtaget = StateManager.instance.myship.GetComponent<PlayerBattle_ship>().Camera_point;
        transform.position = followtaget.position;
	}
	// Update is called once per frame
	void Update () {
		
		//切换视角
		if(Input.GetKey(KeyCode.Joystick1Button2))
		{
			change = true;
		}
		else
		{
			change = false;
		}
		
		if(followtaget != null)
		{
			startpos = followtaget.position;
			endpos = startpos + offsetfollow;
		}
		
		if(change)//切换当前视角
		{
			if(Vector3.Distance(transform.position,endpos) > 0.1f)//起始点和目的地位置不一样
	   		{
				// Lerping by deltaTime/0.5 moves a share of the remaining gap each frame: at 60
				// fps about 1/30 of it. The approach slows as it nears and stops within 0.1 units.
				transform.position = Vector3.Lerp(transform.position, endpos, Time.deltaTime/0.5f);//摄像机lerp到目标点位置
			}
		}
		else//视角锁定第三人称
		{
			if(followtaget != null){//摄像机跟随角色
				if(Vector3.Distance(transform.position,startpos) > 0.1f){
					// Follow mode eases half as fast, about 1/60 of the gap per frame at 60 fps.
					transform.position = Vector3.Lerp(transform.position, startpos, Time.deltaTime/1f);
				}
				}else{
					followtaget = StateManager.instance.myship.GetComponent<PlayerBattle_ship>().Camera_point;
					startpos = followtaget.position;
					endpos = startpos + offsetfollow;
						
			   }
            // onetime stays false until HideCF succeeds, so a new two-second Invoke is queued
            // every frame before then; CancelInvoke in HideCF drops the rest.
            if (!onetime)
            {
                Invoke("HideCF", 2);
            }
		}
	}

    void HideCF()
    {
            if (StateManager.instance.myship.GetComponent<PlayerBattle_ship>().mycf != null && StateManager.instance.myship.GetComponent<PlayerBattle_ship>().mycf.activeSelf)
            {
                StateManager.instance.myship.GetComponent<PlayerBattle_ship>().mycf.SetActive(false);
                CancelInvoke("HideCF");
                onetime = true;
            }
    }
}
