/*
 * Maps a hit point to a bone name by comparing its offset from this box's centre with half-extents
 * derived from the box's scale, then passes that name to the enemy's DeleteEnemy.
 */
using UnityEngine;

public class FPSHumanSkeletonBOX : MonoBehaviour {
	public float _High;
	public float _Wide;
	public EnemyBase _EnemyBase;
	// Use this for initialization
	void Awake()
	{
		// The half-extent is half of 0.3 times the scale: a y scale of 2 gives _High = 0.3.
		_High = this.transform.localScale.y * 0.3f / 2.0f;
		_Wide = this.transform.localScale.x * 0.3f / 2.0f;
	}
	void Start () {
	}
	public void setpos(Vector3 ver)
	{
		Vector3 Pval = ver - this.transform.position;       //上下左右
		Vector3 ZthisPos = new Vector3(this.transform.position.x, this.transform.position.y, 0);//自身的xy坐标
		Vector2 ver2 = new Vector3(ver.x,ver.y,0);          //被击中的xy坐标
		// A hit inside both half-extents counts as the torso. Above the box it picks the head or a
		// forearm by side, below it picks the right calf, and beside it the forearm on that side.
		if(Mathf.Abs(Pval.x) < _Wide && Mathf.Abs(Pval.y) < _High)
		{
			_EnemyBase.DeleteEnemy("Bip001 Spine1");
			return;
		}
		if(Pval.y > _High)
		{
			if(Mathf.Abs(Pval.x) < _Wide)
			{
				_EnemyBase.DeleteEnemy("Bip001 Head");
			}
			else if(Pval.x > 0)
			{
				_EnemyBase.DeleteEnemy("Bip001 R Forearm");
			}
			else
			{
				_EnemyBase.DeleteEnemy("Bip001 L Forearm");
			}
		}
		else if(Pval.y < -_High)
		{
			_EnemyBase.DeleteEnemy("Bip001 R Calf");
		}
		else if(Pval.x > 0)
		{
			_EnemyBase.DeleteEnemy("Bip001 R Forearm");
		}
		else
		{
			_EnemyBase.DeleteEnemy("Bip001 L Forearm");
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
