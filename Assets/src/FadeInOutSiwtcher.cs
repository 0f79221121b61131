using UnityEngine;

public class FadeInOutSiwtcher : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    /// <summary>
    /// Intended to be called from an animation event or a UI callback.
    /// </summary>
    public void CloseThisGameObject()
    {
        gameObject.SetActive(false);
    }
}
