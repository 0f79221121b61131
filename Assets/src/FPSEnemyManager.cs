/*
 * Spawns enemy waves, tracks each wave's live enemies in a record list, and reports when a wave
 * has been cleared. AddEnemyData instantiates one enemy per birth entry, tags it with the wave ID
 * and adds it to that wave's record. Waves with a nonzero attack interval also put their enemies
 * into a pool, and SoulAttack picks one from it at random on a timer that reschedules itself.
 * DeleteEnemy drops a dead enemy from its record, and a short delayed callback then retires an
 * emptied record, notifying the boss or the shared game data.
 */
using UnityEngine;
using System.Collections.Generic;

public class FPSEnemyManager : MonoBehaviour {
	private static FPSEnemyManager _this;
	public List<EnemyBase> _EnemyBase = new List<EnemyBase>();
	public List<EnemyRecord> _RecordList = new List<EnemyRecord>();
	public EnemyWaveData _EnemyWaveData;
	public FPSEnemyBoss _Boss;
	public Transform _Parent;
	public List<EnemyBase> _SoulList = new List<EnemyBase>();
	public float _SoulAttackInterval = 0.5f;
	private int _SoulAttackRecord = 0;
	public FPSStateType _FPSStateType;
	public GameObject _RayCollider;
	private List<int> _EnemyTagList = new List<int>();
	void Awake() 
	{
		_this = this;
		// This single call keeps the attack loop running, since SoulAttack schedules its own next
		// run.
		SoulAttack();
	}

	void Start () {
	
	}
	
	public void SoulAttack()
	{
		// With an empty list Random.Range(0, 0) returns 0, but the count check below keeps it from
		// being used as an index.
		int rand = Random.Range(0, _SoulList.Count);
		if (_SoulList.Count > 0) 
		{
			_SoulList[rand].SetAttackData();
		}
		else
		{
			_SoulAttackInterval = 0.5f;
		}
		// The interval is read when the call is scheduled, so a value set by AddEnemyData applies
		// from the next cycle.
		Invoke("SoulAttack", _SoulAttackInterval);
	}
	
	public static FPSEnemyManager GetInstance()
	{
		return _this;
	}
	
	public void AddEnemyData(EnemyWaveData data)
	{
		EnemyRecord record = new EnemyRecord();
		record.WaveID = data.WaveID;
		// A zero AttackInterval leaves the current interval unchanged and keeps this wave's
		// enemies out of the soul pool.
		if (data.AttackInterval != 0) {
			_SoulAttackInterval = data.AttackInterval;
		}
		record.EnemyWaveState = data.EnemyWaveState;
		for (int i = 0; i != data._EnemyBirthData.Count; i++) 
		{
			EnemyBase ene = NewEnemy(data._EnemyBirthData[i].EnemyObj);
			ene._WaveID = data.WaveID;
			// The second argument grows by 0.5 per birth entry: 0, 0.5 and 1.0 for the first
			// three.
			ene.NewRouteData(data._EnemyBirthData[i], 0.5f * i);
			if (data.AttackInterval != 0) {
				_SoulList.Add(ene);
			}
			record.EnemyList.Add(ene);
		}
		_RecordList.Add(record);
	}
	
	//召唤敌人
	public EnemyBase NewEnemy(GameObject go)
	{
		GameObject obj = (GameObject)GameObject.Instantiate(go);
		obj.transform.parent = _Parent;
		obj.transform.position = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.SetActive(true);
		return obj.GetComponent<EnemyBase>();
	}
	
	public bool GetRecordState(int id)
	{
		for (int i = 0; i != _RecordList.Count; i++) {
			if (_RecordList[i].WaveID == id) {
				return true;
			}
		}
		return false;
	}
	
	//移除敌人
	public void DeleteEnemy(EnemyBase go)
	{
		for (int i = 0; i < _RecordList.Count; i++) {
			if (_RecordList[i].WaveID == go._WaveID) {
				_RecordList[i].EnemyList.Remove(go);
				if(_SoulList.Contains(go))
				{
					_SoulList.Remove(go);
				}
				// The check for an emptied wave runs 0.1 seconds later in DeleteEnemyCallback.
				Invoke("DeleteEnemyCallback", 0.1f);
				return;
			}
		}
	}
	
	private void DeleteEnemyCallback()
	{
		// Only the first empty record is handled per call, which then returns.
		for (int i = 0; i < _RecordList.Count; i++) 
		{
			if (_RecordList[i].EnemyList.Count <= 0) 
			{
				if (_RecordList[i].EnemyWaveState == EnemyWaveState.CALL) 
				{
					_Boss.SetKillCall(_RecordList[i].WaveID);
					_RecordList.RemoveAt(i);
				}
				else
				{
					FPSData.GetInstance().SetKillngEnemy(_RecordList[i].WaveID);
					_RecordList.RemoveAt(i);
					if(_FPSStateType == FPSStateType.BOARDING)
					{
						_RayCollider.SetActive(true);
					}
				}
				return;
			}
		}
	}
	
	public void DestroyBossEnemy()
	{
		for (int i = 0; i < _RecordList.Count; i++) 
		{
			if (_RecordList[i].EnemyWaveState == EnemyWaveState.CALL) 
			{
				for (int j = 0; j != _RecordList[i].EnemyList.Count; j++) {
					_SoulList.Remove(_RecordList[i].EnemyList[j]);
					GameObject.Destroy(_RecordList[i].EnemyList[j].gameObject);
					_RecordList[i].EnemyList[j] = null;
				}
				_RecordList[i].EnemyList.Clear();
				// The index is only queued here so the loop's indices stay valid; ClearEnemyList
				// removes it afterwards.
				_EnemyTagList.Add(i);
				_Boss.SetKillCall(_RecordList[i].WaveID);
			}
		}
		ClearEnemyList();
	}
	
	public void ClearEnemyList()
	{
		// Removing from the highest queued index down keeps earlier removals from shifting indices
		// still to be removed.
		for (int i = _EnemyTagList.Count - 1; i >= 0; i--) {
			_RecordList.RemoveAt(_EnemyTagList[i]);
		}
		_EnemyTagList.Clear();
	}
	
	public GameObject NewGameObject(string res)
	{
		GameObject obj = (GameObject)(GameObject.Instantiate(Resources.Load(res)));
		if (obj == null) {
			return null;
		}
		obj.SetActive(true);
		obj.transform.position = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		return obj;
	}
	
	void Update()
	{
		FPSManager.GetInstance()._Time += Time.deltaTime;
		FPSData.GetInstance().SetTime();
	}
}
