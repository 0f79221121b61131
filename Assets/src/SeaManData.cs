/*
 * Plain record of a sea man's id, names, point and section ids, and default animation name.
 */
using UnityEngine;

public class SeaManData {
	
	public int id;
	public string name;
	public string modelname;
	public int PointID;
	public string SectionID;
	public string DefaultAniName;
}
