/*
 * Static helpers for ship paths, weapon choice, projectile motion and object pooling. The Atan_
 * methods place points on a circle of radius _radius around targetpos in the XZ plane, keeping the
 * start's y. ReturnChangeFunctionName and ReturnEquitType map an equipment part or an angle to a
 * name or a BulletType. The Projectile methods apply ideal launch formulas with gravity 9.8 and
 * angles in degrees. The PoolIns methods reuse inactive objects from a list before creating new
 * ones.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Utils : MonoBehaviour {
	public static List<Vector3> Atan_Points(Vector3 pos,Vector3 targetpos,float _radius)
	{
		List<Vector3> posInCource = new List<Vector3>();

		float dx = targetpos.x - pos.x;
		float dz = targetpos.z - pos.z;

		// fangle is the XZ direction from pos to targetpos. difangle is acos(radius/distance),
		// which is NaN when the radius exceeds the distance.
		float fangle = Mathf.Atan2(dz,dx);
		float length = Mathf.Sqrt(dx*dx+dz*dz);

		float difangle = Mathf.Acos(_radius/length);

		float angle1 = fangle - difangle - Mathf.PI/2;

		float x = _radius*Mathf.Cos(angle1);
		float y = _radius*Mathf.Sin(angle1);
		
		float hudu = Mathf.PI/2-fangle-difangle;
		float hudu2 = -hudu;

		float X = _radius*Mathf.Cos(hudu2);
		float Z = _radius*Mathf.Sin(hudu2);


		// The two points lie at difangle plus 90 degrees either side of fangle, seen from the
		// target, so they mirror each other across the line from pos to targetpos. For pos
		// (0,0,0), target (10,0,0) and radius 5, difangle is 60 degrees, giving (5.67, 0, -2.5)
		// and (5.67, 0, 2.5).
		posInCource.Add(new Vector3(targetpos.x+x,pos.y,targetpos.z+y));
		posInCource.Add(new Vector3(targetpos.x-X, pos.y, targetpos.z-Z));

		return posInCource;
	}

	//	计算船的路线
	public static Vector3  Atan_Point_t(Transform pos,Vector3 targetpos,float _radius)
	{
		List<Vector3> posInCource = new List<Vector3>();
		
		Vector3 reslut;

		float dx = targetpos.x - pos.position.x;
		float dz = targetpos.z - pos.position.z;
		
		float fangle = Mathf.Atan2(dz,dx);
		float length = Mathf.Sqrt(dx*dx+dz*dz);
		
		float difangle = Mathf.Acos(_radius/length);
		
		float angle1 = fangle - difangle - Mathf.PI/2;
		
		float x = _radius*Mathf.Cos(angle1);
		float y = _radius*Mathf.Sin(angle1);
		
		float hudu = Mathf.PI/2-fangle-difangle;
		float hudu2 = -hudu;
		
		float X = _radius*Mathf.Cos(hudu2);
		float Z = _radius*Mathf.Sin(hudu2);
		
		posInCource.Add(new Vector3(targetpos.x+x,pos.position.y,targetpos.z+y));
		posInCource.Add(new Vector3(targetpos.x-X, pos.position.y, targetpos.z-Z));
		
		// Builds the same two points as Atan_Points.
		reslut = posInCource[0];
		
		Vector3 distanceRight = posInCource[0] - pos.position;
		Vector3 distanceLeft = posInCource[1] - pos.position;
		
		Vector3 forward = pos.forward;
		
		float angleRight =  Vector3.Angle(distanceRight, forward);
		float angleLeft = Vector3.Angle(distanceLeft, forward);
		
		// Chooses the point closer in angle to the transform's forward; a tie goes to the first
		// point.
		reslut = angleRight > angleLeft ? posInCource[1] : posInCource[0];
		
		return reslut;
		
	}


	//计算船的路线
	public static Vector3 Atan_Point(Vector3 pos,Vector3 targetpos,float _radius)
	{
		float dx = targetpos.x - pos.x;
		float dz = targetpos.z - pos.z;
		
		float fangle = Mathf.Atan2(dz,dx);
		float length = Mathf.Sqrt(dx*dx+dz*dz);
		
		float difangle = Mathf.Acos(_radius/length);
		
		float angle1 = fangle - difangle - Mathf.PI/2;
		
		float x = _radius*Mathf.Cos(angle1);
		float y = _radius*Mathf.Sin(angle1);
		
		// Returns only the first point of the Atan_Points pair.
		return new Vector3(targetpos.x+x,pos.y,targetpos.z+y);
	}
	
	public static string ReturnChangeFunctionName(EquitTemplete et){
		string FunctionName = string.Empty;
			// Parts 2 to 5 map to names; parts 1 and 6, and any other value, give an empty string.
			switch (et.part) {
		case 1:
			FunctionName = string.Empty;
			break;
		case 2:
			FunctionName = "ChangeCSP";
			break;
		case 3:
			FunctionName = "ChangeCXP";
			break;
		case 4:
			FunctionName = "ChangeCT";
			break;
		case 5:
			FunctionName = "ChangeCF";
			break;
		case 6:
			FunctionName = string.Empty;
			break;
		default:
			break;
		}
		return FunctionName;
	}
	
	/// <summary>
	/// Expects degrees from 0 to 360, split into bands that mirror around 180. For example, 100
	/// gives CXP_Right, 180 gives HYT, and 350 or any negative angle gives LD.
	/// </summary>
	public static BulletType ReturnEquitType(float angle){
		if (angle < 15 ) {
			return BulletType.LD;
		}
		if (angle < 30) {
			return BulletType.LD_right_Empty;
		}
		if (angle < 45) {
			return BulletType.CXP_Right_Empty;
		}
		if (angle < 135 ) {
			return BulletType.CXP_Right;
		}
		if (angle <225) {
			return BulletType.HYT;
		}	
		if (angle < 315) {
			return BulletType.CXP_Left;
		}	
		if (angle < 330) {
			return BulletType.CXP_Left_Empty;
		}	
		if (angle < 345) {
			return BulletType.LD_left_Empty;
		}	
		return BulletType.LD;
	}
	//求函数最大值//上抛时间
	public static float ProjectileTime(float Vo,float angle)
	{
		float t = 0;

		// Time of flight is 2·v·sin(angle)/g; for v 9.8 at 30 degrees this is 1 s.
		t = Vo  * 2 * Mathf.Sin(angle * Mathf.Deg2Rad)/9.8f;

		return t;
	}
	//	上抛高度
	public static float ProjectileHeight(float Vo,float angle)
	{
		float h = 0;
		
		// Peak height is (v·sin(angle))²/(2g); for v 9.8 at 30 degrees this is 1.225.
		h = Mathf.Pow(Vo * Mathf.Sin(angle * Mathf.Deg2Rad),2)/9.8f/2;
		
		return h;
	}
	//	求x 轴长度
	public static float ProjectileRange(float Vo,float angle)
	{
		float length = 0;
		
		// Range is v²·sin(2·angle)/g; for v 9.8 at 45 degrees this is 9.8.
		length = Mathf.Pow(Vo,2) * Mathf.Sin(angle * Mathf.Deg2Rad*2)/9.8f;
		
		return length;
	}
	//	求抛出的初速度
	public static float ProjectileVelocity(float Range,float angle)
	{
		float v = 0;
		
		// Inverts ProjectileRange, so range 9.8 at 45 degrees gives 9.8. At 0 or 90 degrees,
		// sin(2·angle) is 0 and the division is by zero.
		v = Mathf.Sqrt(Range*9.8f/Mathf.Sin(angle * Mathf.Deg2Rad*2));
		
		return v;
	}
	//	求水平初速度  减速度为零
	public static float ProjectileHorizontalVelocity(float Vo,float angle)
	{
		float v = 0;
		
		// The horizontal and vertical parts are v·cos and v·sin of the same angle.
		v = Vo * Mathf.Cos(angle * Mathf.Deg2Rad);
		
		return v;
	}
	//	求垂直初速度  加速度为9.8
	public static float ProjectileVerticalVelocity(float Vo,float angle)
	{
		float v = 0;
		
		v = Vo * Mathf.Sin(angle * Mathf.Deg2Rad);
		
		return v;
	}
	
	public static void PoolIns(List<GameObject> pool,string path ,out GameObject target)
	{
		target = null;
		// An empty list goes straight to creating a new object from Resources.Load(path).
		if (pool.Count > 0) {

			bool isIn = false;

			for (int i = 0; i < pool.Count; i++) {

				// The first inactive entry is reactivated and reused. Only reused entries get
				// their BoxCollider turned off; newly created ones keep the prefab's setting.
				if (!pool[i].activeSelf)
				{	
					target = pool[i];
					target.SetActive(true);
					if(target.GetComponent<BoxCollider>()){
						target.GetComponent<BoxCollider>().enabled = false;
					}
					isIn = true;
					break;
				}
			}
			if ( isIn == false ) {
				target = Instantiate(Resources.Load(path)) as GameObject;
				// New objects are added to the list, so later calls can reuse them once they are
				// deactivated.
				pool.Add(target);	
			}
		}
		else{
			target = Instantiate(Resources.Load(path)) as GameObject;
			pool.Add(target);
		}
	}
	
	/// <summary>
	/// Same pooling as the path overload, but creates new objects from the given prefab.
	/// </summary>
	public static void PoolIns(List<GameObject> pool,GameObject prefab ,out GameObject target)
	{
		target = null;
		if (pool.Count > 0) {
			
			bool isIn = false;
			
			for (int i = 0; i < pool.Count; i++) {
				
				if (!pool[i].activeSelf)
				{	
					target = pool[i];
					target.SetActive(true);
					if(target.GetComponent<BoxCollider>()){
						target.GetComponent<BoxCollider>().enabled = false;
					}
					isIn = true;
					break;
				}
			}
			if ( isIn == false ) {
				target = Instantiate(prefab) as GameObject;
				pool.Add(target);	
			}
		}
		else{
			target = Instantiate(prefab) as GameObject;
			pool.Add(target);
		}
	}
	
	public static void PoolIns_Purret(GameObject pool ,GameObject prefab ,out GameObject target)
	{
		target = null;
		// Reuses the single given object if there is one, otherwise creates one; the new object is
		// not stored anywhere, so the caller must keep the returned target.
		if (pool != null) {			
				target = pool;
		}
		else{
			target = Instantiate(prefab) as GameObject;
		}
		// The result is always activated, whether reused or newly created.
		target.SetActive(true);
	}
	
	
}
