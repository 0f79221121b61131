/*
 * As soon as it starts, shows the "tishi" child and plays this object's AudioSource, then hides
 * the child again three seconds later through Invoke.
 */
using UnityEngine;

public class DengChuanScript : MonoBehaviour
{
    private GameObject tishi;
    private AudioSource talk;
	// Use this for initialization
	void Start ()
    {
        tishi = gameObject.transform.FindChild("tishi").gameObject;
        talk = GetComponent<AudioSource>();
        DengChuan();
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    void DengChuan()
    {
        tishi.SetActive(true);
        talk.Play();
        Invoke("CloseTishi", 3);
    }
    void CloseTishi()
    {
        tishi.SetActive(false);
    }
}
