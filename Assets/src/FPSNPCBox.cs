using UnityEngine;

public class FPSNPCBox : MonoBehaviour {
	public EnemyCorpse _EnemyCorpse;
	public BoxCollider _Collider;
	// Use this for initialization
	void Start () {
		_Collider = gameObject.GetComponent<BoxCollider>();
	}
	
	/// <summary>
	/// Disables the box first so the same NPC cannot be hit twice.
	/// </summary>
	public void SetInjured()
	{
		_Collider.enabled = false;
		_EnemyCorpse.SetNPCInjured();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
