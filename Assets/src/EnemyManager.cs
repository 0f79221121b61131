/*
 * A singleton that treats the direct children of this object as the enemy list and fills that list
 * once in Awake. IsShowBoss acts only when isshowboss is set and the list is empty. It then
 * removes player control, fades out and loads "zhangyu_01" two seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {
	public static EnemyManager instance;

	public GameObject myship;
	public Transform enemyparent;

	public List<Transform> Enemystra;
	//-----------------------------------------Boss-------------------------------
	public bool isshowboss;
	// Use this for initialization
	void Awake () {
		instance = this;
		enemyparent = transform;
		RefleshEnemys();
	}
	
	void RefleshEnemys(){
		Enemystra.Clear();
		foreach(Transform t in enemyparent){
			Enemystra.Add(t);
		}
	}

	public void IsShowBoss(){
		if(isshowboss){
			// The list is refilled only in Awake, so the count drops only when other code removes
			// entries.
			if(Enemystra.Count>0){return;}
			StateManager.instance.isControl = false;
			FadeInOut.instance.FadeOut();
			Invoke("ChangeSC",2);
		}
	}

	public void DropBox(){
		// A PassItemID of 0 means there is nothing to look up. Otherwise it indexes the equipment
		// template array.
		if(GameSceneManager.GetInstance().GetSceneIdData(-1).PassItemID==0){return;}
		EquitTemplete equDataTempleteData = LocalData.EquitTempleteDataArray[GameSceneManager.GetInstance().GetSceneIdData(-1).PassItemID];
	}
	//插入模型
	public void InsBoss(){
		GameObject mik = Instantiate(Resources.Load("Ship/Ship_Effects/heiying_01")) as GameObject;
		GameSceneManager.GetInstance().GoToNextScene();
	}

	//换场景
	public void ChangeSC(){
		// Clears only the color buffer, to black, and keeps depth, before the scene load.
		GL.Clear(false,true,Color.black);
		Application.LoadLevel("zhangyu_01");
	}
}
