/*
 * Spawns a random number of GenZongBullet copies in an evenly spaced ring around this object, each
 * parented here and turned outward.
 */
using UnityEngine;

public class GenZongBulletControll : MonoBehaviour {

	[HideInInspector]
	public int bulletNum;
	[HideInInspector]
	public GameObject bullet;
	[HideInInspector]
	public int damage;
	private float angle_gap;

	[HideInInspector]
	public int bulletNum_Min;
	[HideInInspector]
	public int bulletNum_Max;
	[HideInInspector]
	public float bulletStayTime;


	public void Shoot()
	{
		// The integer overload of Random.Range excludes its max, so the count runs from
		// bulletNum_Min to bulletNum_Max minus one; it must stay above zero because it divides 360
		// below.
		bulletNum = Random.Range(bulletNum_Min , bulletNum_Max);
		angle_gap = 360f / bulletNum;
		for(int i = 0; i<bulletNum;i++)
		{
			// With 4 bullets, angle_gap is 90, so the points lie 3 units out at 0, 90, 180 and 270
			// degrees about Z.
			Vector3 targetPos = Quaternion.Euler(0,0,angle_gap * i) * transform.up *3;
			GameObject go = Instantiate( bullet );
			go.GetComponent<GenZongBullet>().Damage = this.damage;
			go.GetComponent<GenZongBullet>().bulletStayTime = this.bulletStayTime;
			go.transform.parent = transform;
			go.transform.localPosition = targetPos + go.transform.forward*3;
			go.transform.forward = go.transform.position -transform.position;
		}

	}
	public void DestroyBullet()
	{
		gameObject.SetActive(false);
	}
}
