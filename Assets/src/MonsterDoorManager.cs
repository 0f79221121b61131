/*
 * Runs three door levels in order. The first door starts once the player ship is within 100 units;
 * each later door starts as soon as CurrentIndex reaches it. Starting a door enables its
 * MonsterDoor and builds its turrets. Doors call Add and GoNextScene on death. Once LevelFinish[2]
 * is set, Update stops the shooter, shows BaozhaEffect and, when GoNextScene was requested, starts
 * one 5-second wait before SceneManager loads the next scene.
 */
using UnityEngine;
using System.Collections;


public class MonsterDoorManager : MonoBehaviour {
	
	private bool _goNextScene;
	[HideInInspector]
	public static MonsterDoorManager instance;
	public GameObject[] Monsterdoors;
	private int _currentIndex;
	public GameObject BaozhaEffect;
	public GameObject shetouAttack;
	
	public int CurrentIndex{
		get{
			return _currentIndex;
		}
		set{
			_currentIndex = value;
		}
	}
	
	/// <summary>
	/// Fixed at three entries, so door and index values above 2 throw.
	/// </summary>
	[HideInInspector]
	public bool[]LevelStart = new bool[3];
	[HideInInspector]
	public bool[]LevelFinish = new bool[3];
	
	void Awake () {
		instance = this;
	}
	
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		if(_currentIndex == 0){
			// Measures distance to this manager's own position, not to the door.
			if(Vector3.Distance(StateManager.instance.myship.GetComponent<PlayerBattle_ship>().gameObject.transform.position, gameObject.transform.position) < 100 && !LevelStart[_currentIndex]){
				Monsterdoors[_currentIndex].GetComponent<MonsterDoor>().enabled = true;
				Monsterdoors[_currentIndex].GetComponent<MonsterDoor>().StartBuildTurret();
				LevelStart[_currentIndex] = true;
				shetouAttack.GetComponent<JianYuShootControll>().SetShoot = true;
			}
		}else{
			if(!LevelStart[_currentIndex]){
				Monsterdoors[_currentIndex].GetComponent<MonsterDoor>().enabled = true;
				Monsterdoors[_currentIndex].GetComponent<MonsterDoor>().StartBuildTurret();
				LevelStart[_currentIndex] = true;
			}
		}
	
		if(LevelFinish[2]){
			shetouAttack.GetComponent<JianYuShootControll>().SetShoot = false;
			shetouAttack.GetComponent<JianYuShootControll>().StopShoot();
			if(BaozhaEffect != null){
				BaozhaEffect.SetActive(true);
			}
			
			// Reset right after starting the coroutine so it starts only once, even though this
			// block runs every frame.
			if (_goNextScene) {
				StartCoroutine("GotoNextScene");
				_goNextScene = false;
			}
		}
	}
	
	/// <summary>
	/// Stops at the last door. After the final door dies the index stays on it, and because its
	/// LevelStart is already true, Update does not start it again.
	/// </summary>
	public void Add(){
		if(CurrentIndex < Monsterdoors.Length-1){
			_currentIndex++;
			Debug.Log("CurrentIndex:::::"+_currentIndex);
		}
	}
	
	public IEnumerator GotoNextScene(){
		yield return new WaitForSeconds(5);
		SceneManager.instance.GoToNextScene ();
	}

	public void GoNextScene(){
		_goNextScene = true;
	}
}
