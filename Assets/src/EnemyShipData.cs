/*
 * Plain record of an enemy ship's id, texts, broken mesh name and three fire effect names.
 */
using UnityEngine;

public class EnemyShipData {
	
	public int id;
	public string describe;
	public string name;
	public string BrokenMeshName;
	public string smallfire;
	public string middlefire;
	public string bigfire;
}
