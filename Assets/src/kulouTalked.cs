using UnityEngine;

/// <summary>
/// Flag set once a dialogue finishes; Start resets it so each scene load begins untalked.
/// </summary>
public class kulouTalked : MonoBehaviour
{
	// 是否播放完了
	public bool hasTalked;

	// Use this for initialization
	void Start ()
	{
		hasTalked = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		

	}

	public void HasTalk()
	{
		hasTalked = true;
	}
}
