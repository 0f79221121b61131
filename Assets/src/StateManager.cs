/*
 * Carries game state, language and device type from one scene's StateManager singleton to the
 * next, and stores owned equipment in PlayerPrefs under "<id>have" keys. ChangeEquitFunction
 * routes an equipment id to the player ship's method for that part. Gaze selection works in two
 * steps. CarmeraRay casts a ray from the camera every frame and, on a tagged button or item,
 * writes a method name and parameter into the Cursor singleton. Cursor fills its image over time
 * and, when full, sends that message once to a UI or scene object. Each singleton is set in Awake,
 * so other scripts should only read it from Start on.
 */
using UnityEngine;
using UnityEngine.UI;

public class StateManager : MonoBehaviour
{
	public Language language;
	public static StateManager instance;
	public bool isControl=true;
	public bool isOculus;
	public DeviceType devicetype;
	public GameState gamestate;

	public Transform myship;

	void Awake()
	{
		// GameSceneManager sets the state of the scene it loads on the StateManager of the scene it
		// leaves, and StartGameManager the language and device type on the boot scene's; this
		// scene's StateManager carries them on.
		if (!ReferenceEquals(instance, null)) {
			gamestate = instance.gamestate;
			language = instance.language;
			devicetype = instance.devicetype;
		}
		instance = this;
	}


	void Start ()
	{
		// Adds the talk-data file for the current language: CNS adds "TalkingData", and any other
		// language adds "TalkingDataEng".
		LocalData.fileNames.Add(language==Language.CNS?"TalkingData":"TalkingDataEng");
		// Loading starts only while the equipment table is empty, so a scene entered after the
		// table was filled does not load it again.
		if (LocalData.EquitTempleteDataArray.Count == 0) {	
			StartCoroutine (LocalData.LoadAllData ());
		}
		// The 1.5 s delay lets the loading coroutine run before InitItemSave reads the table;
		// InitItemSave uses whatever entries exist at that moment.
		Invoke ("InitItemSave", 1.5f);


	}





	void Update ()
	{
		// K sets timeScale to 0, which stops time-scaled updates and physics. L sets it back to 1,
		// and P asks the scene manager for the next scene.
		if (Input.GetKeyDown (KeyCode.K)) {
			Time.timeScale = 0;	
		}
		if (Input.GetKeyDown (KeyCode.L)) {
			Time.timeScale = 1;
		}


		if (Input.GetKeyDown (KeyCode.P)) {
			SceneManager.instance.GoToNextScene ();
		}
	}

	public void InitItemSave ()
	{
		// Starting counts are written only on the first run; the flag below then stops later runs
		// from overwriting what the player has gained. It is set only once the equipment table is
		// loaded, so a grant missed because loading was slow is made by a later scene.
		if (PlayerPrefs.GetInt ("inititemsave", 0) == 0) {
			foreach (var item in LocalData.EquitTempleteDataArray.Keys) {
				EquitTemplete tp = LocalData.EquitTempleteDataArray [item];
				// The ownership key is the id followed by "have", so id 4001 gives "4001have". The
				// tutorial grants below write the same keys.
				PlayerPrefs.SetInt (tp.id + "have", tp.inithave);
			}		
		}

		if (LocalData.EquitTempleteDataArray.Count > 0)
			PlayerPrefs.SetInt ("inititemsave", 1);

	}

	#region  教学 
	public void GetEquit_Jiaoxue ()
	{	
		// GetInt defaults to 0, so a player with no "level_all_pass" key still receives the
		// tutorial grants. Once the key is 1, the method changes nothing.
		if (PlayerPrefs.GetInt ("level_all_pass") == 1)
			return;	
		// Writes the equipped id for four slots, then marks each of those four ids as owned.
		PlayerPrefs.SetInt ("Player_CT", 4001);
		PlayerPrefs.SetInt ("Player_CF", 5001);
		PlayerPrefs.SetInt ("Player_CXP", 3001);
		PlayerPrefs.SetInt ("Player_ZP", 11001);
		PlayerPrefs.SetInt (4001 + "have", 1);
		PlayerPrefs.SetInt (5001 + "have", 1);
		PlayerPrefs.SetInt (3001 + "have", 1);
		PlayerPrefs.SetInt (11001 + "have", 1);


	}

	public void GetEquit_GaiZhuangJX ()
	{
		if (PlayerPrefs.GetInt ("level_all_pass") == 1)
			return;		
		PlayerPrefs.SetInt (4002 + "have", 1);
		PlayerPrefs.SetInt (5002 + "have", 1);
		PlayerPrefs.SetInt (3002 + "have", 1);
	}

	public void GetEquit_ZhuiJi ()
	{	
		if (PlayerPrefs.GetInt ("level_all_pass") == 1)
			return;		
		PlayerPrefs.SetInt (10001 + "have", 1);
		// Also fits hull part 10001 on the ship right away. This needs myship to be assigned,
		// because there is no fallback search here as there is in ChangeEquitFunction.
		myship.GetComponent<PlayerBattle_ship> ().ChangeHYT (10001, true);
	}

	public void GetEquit_Dubochuan ()
	{
		// This grant and the next two have no "level_all_pass" check, so they are written every
		// time they are called.
		PlayerPrefs.SetInt (9001 + "have", 1);
	}

	public void GetEquit_Jingyudu ()
	{
		PlayerPrefs.SetInt (9002 + "have", 1);
	}

	public void GetEquit_DubochuanJL ()
	{

		PlayerPrefs.SetInt (2001 + "have", 1);
	}

	#endregion

	#region Function 


	/// <summary>
	/// Changes the equit function.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void ChangeEquitFunction (int id)
	{
		EquitTemplete et = LocalData.EquitTempleteDataArray [id];
		PlayerBattle_ship pbs;
		// When myship is unassigned, the ship is found by the object name "Ship_1_Player", and an
		// object with that name must exist.
		if (myship == null) {
			pbs = GameObject.Find ("Ship_1_Player").GetComponent<PlayerBattle_ship> ();
		} else {
			pbs = myship.GetComponent<PlayerBattle_ship> ();
		}

		// The template's part picks the ship method. Part 1 and any unlisted part do nothing.
		// Parts 3 and 8 return enumerators, so they run as coroutines owned by this StateManager
		// and stop if its object is disabled or destroyed.
		switch (et.part) {
		
		case 1:
			break;
		case 2:
			pbs.ChangeCSP(id,true);
			break;
		case 3:
			StartCoroutine(pbs.ChangeCXP (id,true));
			break;
		case 4:
			pbs.ChangeCT (id,true);
			break;
		case 5:
			pbs.ChangeCF (id,true);
			break;
		case 6:
			pbs.ChangeLD (id,true);
			break;
		case 7:
			pbs.ChangeXZP (id,true);
			break;
		case 8:
			StartCoroutine(pbs.ChangePJP (id,true));
			break;
		case 9:
			pbs.ChangeHYT (id,true);
			break;
		case 10:
			pbs.ChangeZP (id,true);
			break;
		default:
			break;
		}
	}
	#endregion
}

public class StaticManager
{
	public static bool LookAvatarOrEyes=false;
	public static void AddAnimEvent(AnimationClip clip,float time,string onAnimEvent,bool isPercent=false){
		AnimationEvent animEvent = new AnimationEvent ();
		animEvent.functionName = onAnimEvent; //调用的函数
		// With isPercent, time is a fraction of the clip length: a 2 s clip with time 0.5 fires at
		// 1 s. Without it, time is in seconds.
		animEvent.time =isPercent?clip.length*time:time;//调用该函数的时间
		animEvent.messageOptions = SendMessageOptions.DontRequireReceiver;//表示这个方法就算没有实现也可以运行，如果这里没设置的话，调用的方法就要实现。否则就会报Warning
		clip.AddEvent (animEvent);
	}
	public static bool HadSetBookControllAnimEvent=false;
	public static bool HadSetJianYuShootAnimEvent=false;
	public static bool HadSetQianshaoJinyuAnimEvent=false;


	/// <summary>
	/// Clears all three flags so their events can be added again.
	/// </summary>
	public static void ResetValue(){
		HadSetBookControllAnimEvent = false;
		HadSetJianYuShootAnimEvent = false;
		HadSetQianshaoJinyuAnimEvent = false;
	}

}

public class TouchManager : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	}
	void Start () {


	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnDestroy(){

	}





}

public class MiniMap : MonoBehaviour {
	public float mapWide;
	public float mapLong;
	public Vector3 mappos;
	// Use this for initialization
	void Start () {
		InitMap ();
	}
	/// <summary>
	/// The map is scaled to mapWide by mapLong, with depth kept at 1.
	/// </summary>
	void InitMap(){
		transform.localPosition = mappos;
		transform.localScale=new Vector3(mapWide,mapLong,1);	

		// The player marker becomes a child of the ship, and its localPosition is assigned after
		// parenting, so it sits 10000 units above the ship. The x rotation of 90 makes its forward
		// axis point straight down.
		GameObject player = Instantiate (Resources.Load ("UI/Map/Player")) as GameObject;
		// Requires StateManager.instance.myship to be set before this Start runs.
		player.transform.parent = StateManager.instance.myship;
		player.transform.localPosition = new Vector3 (0, 10000, 0);
		player.transform.eulerAngles = new Vector3 (90, 0, 0);

	}
	// Update is called once per frame
	void Update () {
	
	}
}

/// <summary>
/// Shows the talk item while an object with NpcTag is inside the trigger and turns it toward the
/// tagged target every frame.
/// </summary>
public class BuLuoNpcTalking :TalkingBase{

	public override void OnUpdateFunc(){
		if (null != TalkItem && TalkItem.gameObject.activeSelf) {


			// Runs only while the item is active, so it is turned only between enter and exit.
			TalkItem.LookAt (Target);

		}

	}
	public override void TriggerEnterFunc(){
		StayIn = true;
		if (null != TalkItem) {
			TalkItem.gameObject.SetActive (true);

		}
	}
	public override void TriggerExitFunc(){
		StayIn = false;
		if (null != TalkItem) {
			TalkItem.gameObject.SetActive (false);
		
		}
	}
	public override void TriggerStayFunc(){
		// Stay repeats the enter behaviour on every physics step while the collider remains
		// inside.
		StayIn = true;
		if (null != TalkItem) {
			TalkItem.gameObject.SetActive (true);
		}
	}

}

/// <summary>
/// 剧情中的NPC类
/// </summary>
public class TalkingBase:MonoBehaviour{
	public string NpcTag=string.Empty;
	[HideInInspector]
	public bool StayIn = false;
	[HideInInspector]
	public Transform TalkItem;

	[HideInInspector]
	public Transform Target;
	// Use this for initialization
	void Start () {
		// An NPC left with the default empty tag gets no target or talk item.
		if (!string.IsNullOrEmpty (NpcTag)) {
			// Both lookups happen once in Start. An object with NpcTag and a child named
			// "Talkitem1" must exist by then.
			Target= GameObject.FindGameObjectWithTag(NpcTag).transform;
			TalkItem = transform.FindChild("Talkitem1").transform;
		} 
	}

	// Update is called once per frame
	void Update () {
		// Update and the three trigger callbacks only forward to the virtual hooks. Triggers are
		// forwarded only for colliders whose tag equals NpcTag.
		OnUpdateFunc ();
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == NpcTag) {
			TriggerEnterFunc ();
		}
	}
	void OnTriggerExit(Collider other){
		if (other.gameObject.tag == NpcTag) {
			TriggerExitFunc ();
		}
	}
	void OnTriggerStay(Collider other){
		if (other.gameObject.tag == NpcTag) {
			TriggerStayFunc ();
		}
	}

	public virtual void OnUpdateFunc(){
	
	}
	public virtual void TriggerEnterFunc(){
	}
	public virtual void TriggerExitFunc(){
	}
	public virtual void TriggerStayFunc(){
	}
}


public class NpcTest : MonoBehaviour {
	public static NpcTest instance;
	private GameObject PlayerCamera;

	public float distance;
	public bool isfirst;
	// Use this for initialization
	void Awake () {
		instance = this;

		// Found by name in Awake, so Update depends on an object named "OVRPlayerController"
		// existing when this object wakes.
		PlayerCamera = GameObject.Find ("OVRPlayerController");
	}
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {




		// Sets UIManager.isNpc every frame from a fixed 5-unit radius, so this object overrides
		// whatever other code wrote there. isfirst is only set to true here, when the player is
		// outside the radius.
		if (Vector3.Distance (transform.position, PlayerCamera.transform.position) < 5) {

			UIManager.instance.isNpc = true;
		} else {
			UIManager.instance.isNpc = false;
			isfirst = true;
		}

	}

}
public class TriggerOBJ : MonoBehaviour
{
	public TriggerType mytype;

	public GameObject boss1;
	public GameState changetype;

	private GameObject playobj;

	private BoxCollider boxCollider;
	public GameObject QiziEffect;
	// Use this for initialization
	void Start ()
	{
		boxCollider = GetComponent<BoxCollider> ();
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player") {

			// Turning off the box collider first makes each trigger act on the first player
			// contact only.
			if (boxCollider) {
				boxCollider.enabled = false;
			}
			switch (mytype) {
			case TriggerType.ChangeScence:
				GameSceneManager.GetInstance ().GoToNextScene ();
				// When the ship is present with Hp above 0, its box collider is also turned off
				// after the scene change is requested.
				if (StateManager.instance.myship != null && StateManager.instance.myship.GetComponent<PlayerBattle_ship> ().Hp > 0) {
					StateManager.instance.myship.GetComponent<BoxCollider> ().enabled = false;
				}
				break;	
			case TriggerType.GetEquit:
				// Sets the boss flag, asks EnemyManager to show the boss, then destroys this
				// trigger object.
				EnemyManager.instance.isshowboss = true;

				EnemyManager.instance.IsShowBoss ();
				Destroy (gameObject);
				break;
			case TriggerType.InsBoss01:
				if (null != boss1) {
					// Keeps the entering player so InsBoss1 can place the boss there after the 2 s
					// delay. Without a boss1 reference, nothing is scheduled.
					playobj = other.gameObject;
					Invoke ("InsBoss1", 2f);
				}
				break;

			case TriggerType.Qizi:
				GameObject.Find("Init").GetComponent<initQianshao>().SecondStep();
				gameObject.SetActive(false);
				break;
			default:
				break;
			}

		}


	}

	void ChangeScence ()
	{
		
	}

	void ChangeScence2 ()
	{
		GameSceneManager.GetInstance ().GoToNextScene ();
	}

	void InsBoss1 ()
	{
		boss1.SetActive (true);
		// The boss needs a child named "haiguai_01" with an Animator, whose "Play" flag starts its
		// animation.
		boss1.transform.FindChild ("haiguai_01").GetComponent<Animator> ().SetBool ("Play", true);
		StateManager.instance.isControl = false;
		boss1.transform.position = playobj.transform.position;
		// Subtracting 180 on y turns the boss to face the player: a player yaw of 30 gives the
		// boss a yaw of -150, which is 210.
		boss1.transform.eulerAngles= playobj.transform.eulerAngles-new Vector3(0,180,0);
	if (Application.loadedLevelName == "Haijun_qianshao") {

			GameObject.Find ("Init").GetComponent<initQianshao> ().CloseTarget ();
			StateManager.instance.isControl = false;
		}
	}

	void FadeInvok ()
	{
		// Fades out whichever of the two fade singletons exists in the scene, or both.
		if (null != FadeInOutUI.instance) {
			FadeInOutUI.instance.FadeOut ();

		}
		if (null != FadeInOut.instance) {
			FadeInOut.instance.FadeOut ();

		}
	}
}

public class TriggerUI : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player") {
			UIManager.instance.isNpc = true;
			// A new prompt prefab is instantiated on every player entry, and nothing here removes
			// it.
			GameObject.Instantiate (Resources.Load ("Prefabs/UI/huanzhuangtishi"));
		}
	}

	void OnTriggerExit (Collider other)
	{
	}
}



public class ButtonEventManager : MonoBehaviour
{
	public static ButtonEventManager instance;
	// Use this for initialization
	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Test1 ()
	{
		// These four methods only print a marker string to the console.
		print ("AAAAAAAAAAAA");
	}

	public void Test2 ()
	{
		print ("BBBBBBBBBB");
	}

	public void Test3 ()
	{
		print ("CCCCCCCCCCCCCCCCCCCCCCCC");

	}

	public void Test4 ()
	{
		print ("DDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDDD");

	}
}

public class ButtonItem : MonoBehaviour
{
	public int id;
	[HideInInspector]
	public Transform focusobj_bg;
	public string methodname;
	public Texture[] focustex_bg;
	GameObject childEffect;

	public GameObject equitthis;
	// Use this for initialization
	void Awake ()
	{
		// The focus textures are shown on the child named "BG", found once in Awake.
		focusobj_bg = transform.FindChild ("BG");	

	}

	void Start ()
	{
	}

	public void OnNomall ()
	{
		// Only objects tagged "UI" react. focustex_bg needs at least two entries: index 0 is the
		// normal texture and index 1 the focused one.
		if (transform.tag == "UI") {
			print ("OnNomall");
			focusobj_bg.GetComponent<Renderer> ().material.mainTexture = focustex_bg [0];
		}
	}

	public void OnFocus ()
	{
		if (transform.tag == "UI") {

			AudioEffectManager.Instance.PlayUiSound ("select");
			focusobj_bg.GetComponent<Renderer> ().material.mainTexture = focustex_bg [1];
			print ("OnFocus");
		}
	}

	public void ShowEquit(bool isequit){
		// Shows or hides the equipped marker object.
		equitthis.SetActive (isequit);
	}

}

public class CameraRayTest : MonoBehaviour
{
	public string Point_Tag = "UI_Point";
	public GameObject RoundProgress_Image;
	string recode_tag = string.Empty;
	public LayerMask rayMask;
	bool runOneTime = false;
	EyeTrigger trigger;

	// Use this for initialization
	void Start ()
	{
	
	}

	void Update ()
	{
		// fwd is used only for the debug line drawn in the editor. The actual raycast below has
		// unlimited length and is filtered by rayMask.
		Vector3 fwd = transform.TransformDirection (Vector3.forward) * 100;
		Debug.DrawRay (transform.position, fwd, Color.green);
		//Ray: 光线检测对象
		RaycastHit hit;
		//射线发射的起点+终点确定了射线的位置与大小
		//射线的发射点与方向：这里面的射线发射点就是游戏对象的当前坐标
		Ray ray = new Ray (transform.position, transform.forward);
		//射线碰到物体
		if (Physics.Raycast (ray, out hit, Mathf.Infinity, rayMask)) {
			if (hit.collider.gameObject.tag == Point_Tag) {
				RoundProgress_Image.transform.position = hit.collider.gameObject.transform.position;
				RoundProgress_Image.transform.LookAt (transform);

				// runOneTime keeps the progress from being restarted every frame while the same
				// tagged object stays under the ray; it is cleared as soon as the ray leaves, and
				// the progress moves over when the ray goes straight onto another tagged object.
				EyeTrigger hitTrigger = hit.collider.transform.GetComponent<EyeTrigger> ();
				if (!runOneTime || hitTrigger != trigger) {
					runOneTime = true;
					if (null != trigger) {
						trigger.HideProgress ();
					}
					trigger = hitTrigger;
					// The hit object must carry an EyeTrigger for this call to run.
					trigger.SetFinishFuncToProgress ();
				}

			} else {
				runOneTime = false;
				if (null != trigger) {
					trigger.HideProgress ();
				}
			}
		} else {
			runOneTime = false;
			if (null != trigger) {
				trigger.HideProgress ();
			}
		}
	}

	/// <summary>
	/// 判断对象是否发生变化
	/// </summary>
	/// <returns><c>true</c> if is change collide the specified str; otherwise, <c>false</c>.</returns>
	/// <param name="str">String.</param>
	bool isChangeCollide (string str)
	{
		return str != recode_tag;
	}
}

public class CarmeraRay : MonoBehaviour
{
	public GameObject cursorobj;
	bool onlyone;
	public LayerMask rayMask;
	ButtonItem bl;
	GameObject curobj;
	public GameObject buttonmanagerobj;

	float closetime;
	GameObject UpgradeShip;
	GameObject SelectSceneBook;
	GameObject StartGameWeapon;




	EquitTemplete et;

	void Start ()
	{
	
		cursorobj.SetActive (false);
	}

	void Awake ()
	{
		buttonmanagerobj = GameObject.Find ("UIManager");

		// The three scene objects are looked up only in these three scenes and stay null in every
		// other scene.
		if (Application.loadedLevelName == "GameStart_Captainroom" || Application.loadedLevelName == "SelectScene" || Application.loadedLevelName == "CaptianRoom_01") {
			UpgradeShip = GameObject.Find ("UpgradeShip");
			SelectSceneBook = GameObject.Find ("SelectSceneBook");
			StartGameWeapon = GameObject.Find ("StartGameWeapon");
		}
	}


	// Update is called once per frame
	void Update ()
	{
		Vector3 fwd = transform.TransformDirection (Vector3.forward) * 100;
		Debug.DrawRay (transform.position, fwd, Color.green);
		//Ray: 光线检测对象
		RaycastHit hit;
		//射线发射的起点+终点确定了射线的位置与大小
		//射线的发射点与方向：这里面的射线发射点就是游戏对象的当前坐标
		Ray ray = new Ray (transform.position, transform.forward);
		//射线碰到物体
		if (Physics.Raycast (ray, out hit, Mathf.Infinity, rayMask)) {
			
			if (hit.collider.gameObject.tag == "UI_Point") {
				closetime = 0;
				// A "UI_Point" collider must carry a ButtonItem, because its methodname is read
				// directly.
				bl = hit.collider.transform.GetComponent<ButtonItem> ();
				// The method name is taken from the button whenever the cursor holds another, and
				// the fill starts again, so the gaze moving straight from another button or item
				// fires this button's method.
				if (Cursor.instance.methodname != bl.methodname) {
					Cursor.instance.methodname = bl.methodname;
					Cursor.instance.OnCloseType ();
				}
			
				// A parameter of 0 makes Cursor send the message without an argument.
				Cursor.instance.prametername = 0;

				cursorobj.SetActive (true);
				cursorobj.transform.position = hit.collider.gameObject.transform.position;
				cursorobj.transform.LookAt (transform);

				//控制单方向控制相同功能只执行一次，判断上一个与本次是否相同
				if (!onlyone) {
					onlyone = true;
				}

            } else if (hit.collider.gameObject.tag == "UI") {
				closetime = 0;
				bl = hit.collider.transform.GetComponent<ButtonItem> ();
				// An item's ButtonItem id must be a key of the equipment table. The method name
				// comes from the template, and its id becomes the argument.
				et = LocalData.EquitTempleteDataArray [bl.id];
				// Trace on a new item: frame 1 stores the id, shows the cursor and sets onlyone
				// and isaction. Frame 2 sees the same id with onlyone set, so it clears onlyone
				// and restarts the fill through OnCloseType. Later frames change nothing until the
				// gaze moves.
				if (Cursor.instance.prametername != et.id) {			
					Cursor.instance.methodname = Utils.ReturnChangeFunctionName (et);
			
					Cursor.instance.prametername = et.id;
					cursorobj.SetActive (true);
					cursorobj.transform.position = hit.collider.gameObject.transform.position;
					cursorobj.transform.LookAt (transform);

					if (!onlyone) {
						onlyone = true;
						UIManager.instance.isaction = true;
					}
				} else {
					if (onlyone) {
						onlyone = false;

						if (null != cursorobj) { 
							Cursor.instance.OnCloseType ();
						}
					}
				}

			} else {
				// closetime grows only while the ray hits an object that is neither a button nor
				// an item, and any button or item hit sets it back to 0.
				closetime += Time.deltaTime;
				onlyone = false;


				if (null != cursorobj) {
					// OnClose empties the method name and parameter before the cursor is hidden,
					// so a fill left running has nothing to call.
					Cursor.instance.OnClose ();
					cursorobj.SetActive (false);
				}




				// The last button gets its normal texture back and UIManager.isaction is cleared.
				// Clearing bl makes this happen once per gaze exit.
				if (null != bl) {
					bl.OnNomall ();
					bl = null;

					if (null != UIManager.instance) {
						UIManager.instance.isaction = false;
					}
				}
            }
		} else {
			onlyone = false;

			if (null != cursorobj) {
				Cursor.instance.OnClose ();
				cursorobj.SetActive (false);
			}


			// Same reset as above, for when the ray hits nothing.
			if (null != bl) {
				bl.OnNomall ();
				bl = null;
				if (null != UIManager.instance) {
					UIManager.instance.isaction = false;
				}
			}
           
		}
	}
}

public class Cursor : MonoBehaviour
{
	public delegate void OnButtonClickDelegat ();

	public static Cursor instance;
	public GameObject cursorobj;
	public Material cursormat;
	public Image cursorimage;
	Shader cursorshader;

	public float speed = 100f;
	public float curnum = 1f;
	public bool onlyone = true;
	public GameObject buttonmanagerobj;

	public string methodname=string.Empty;
	public int prametername;

	public bool isStart;

	public GameObject scenemanagerobj;

	void Awake ()
	{
		instance = this;
		buttonmanagerobj = GameObject.Find ("UIManager");
		scenemanagerobj = GameObject.Find ("SceneManager");
	}

	void Start ()
	{
		// The fill image comes from cursorobj, so cursorobj must have an Image component.
		cursorimage = cursorobj.GetComponent<Image> ();
		Init ();
	}

	public void Init ()
	{
		cursorimage.fillAmount = 0;
		curnum = 0;
	}

	public void StartRot ()
	{
		isStart = true;
		curnum = 0;
		if (null != AudioEffectManager.Instance) {
			AudioEffectManager.Instance.PlayUiSound ("select");
		}
	}

	public void StopRot ()
	{
		isStart = false;

		Init ();
	}


	void Update ()
	{
		if (isStart) {
			if (curnum <= 1) {
				// curnum grows by deltaTime/speed each frame, so the fill takes about speed
				// seconds. With speed 2, it passes 1 after roughly 2 s, and then the message is
				// sent.
				curnum += Time.deltaTime / speed;
				cursorimage.fillAmount = curnum;
			} else {
				// onlyone allows one message per fill. isStart is then cleared, and the fill stays
				// stopped until OnClose or OnCloseType rearms it.
				if (onlyone) {   
					if (Application.loadedLevelName == "manhua_01") {
						// In "manhua_01", the receiver is looked up by path each time a fill
						// completes.
						buttonmanagerobj = GameObject.Find ("GameObject/manhua1");
					}
					// A zero parameter sends methodname alone, and any other value sends it with
					// the id. In the three captain-room and selection scenes, the scene manager
					// object receives the message. "buluolingdi" also routes to it, but only for
					// messages without a parameter.
					if (prametername == 0) {
						if (Application.loadedLevelName != "SelectScene" && Application.loadedLevelName != "GameStart_Captainroom" && Application.loadedLevelName != "CaptianRoom_01" &&Application.loadedLevelName !="buluolingdi") {
							// SendMessage with default options logs an error when no component on
							// the receiver has a method with this name.
							buttonmanagerobj.SendMessage (methodname);
						} else {
							scenemanagerobj.SendMessage (methodname);
						}
					} else {
						if (Application.loadedLevelName != "SelectScene" && Application.loadedLevelName != "GameStart_Captainroom" && Application.loadedLevelName != "CaptianRoom_01") {
							buttonmanagerobj.SendMessage (methodname, prametername);
						} else {
							scenemanagerobj.SendMessage (methodname, prametername);
						}
					}
					onlyone = false;
					isStart = false;
				}
			}
		}
	}

	public void OnClose ()
	{
		// Unlike OnCloseType, this also clears the method name and parameter. Both restart the
		// fill from 0 and rearm the single send.
		methodname = string.Empty;
		prametername = 0;
		curnum = 0;
		isStart = true;
		onlyone = true;
	}

	public void OnCloseType ()
	{
		curnum = 0;
		isStart = true;
		onlyone = true;
	}
}

public class LookAt : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	

	void Update () {

	}





}
