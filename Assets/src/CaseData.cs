/*
 * Plain record holding one case's id and its action text, time and location.
 */
using UnityEngine;

public class CaseData  {

	public int id;
	public string actionContent;
	public string actionTime;
	public string actionLocation;
}
