/*
 * Plain record of one equipment template: names, model and icon names, ship type and part, hit
 * points, movement and combat numbers, buff parameters and bullet names.
 * Utils.ReturnChangeFunctionName reads part to choose a method name.
 */
using UnityEngine;

public class EquitTemplete{
	
	public int id;
	public string name;
	public string describe;
	public string modelshow;
	public string modelfight;
	public string equitIcon;
	public string ChestBoxModel;
	public int shiptype;
	public int part;
	public int Hp;
	public float Speedmove;
	public float Rotateadd;
	public float Speedadd;
	public string AttackDistance;
	public float FireForce;
	public float CD;
	public int AttackNomal;
	public int DefenseNomal;
	public int Crit;
	public float CritAttack;
	public int DeBufftype;
	public int buffprameter1;
	public int buffprameter2;
	public string BulletName;
	public string BulleteffectName;
	public int inithave;
	public int isboo;
}
