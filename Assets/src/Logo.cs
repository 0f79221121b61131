/*
 * Fades in at start. With inout set, it fades out after staytime and loads the Ending scene two
 * seconds later. Otherwise, if animationobj is set, it plays the logo Animator, and 2.9 seconds
 * later plays the Animation and shows tiaoguoobj and xingobj. With inout false and no
 * animationobj, nothing follows the fade-in.
 */
using UnityEngine;

public class Logo : MonoBehaviour {

	public GameObject logoobj;
	public GameObject animationobj;
	public GameObject tiaoguoobj;
	public GameObject xingobj;
	public float staytime;
	public bool inout;
	// Use this for initialization
	void Start () {
		FadeInOut.instance.FadeIn();
		if(inout){
			Invoke("FadeOutLogo",staytime);
			Invoke("OutLogo",staytime+2);
		}else if(animationobj != null){
			logoobj.GetComponent<Animator>().SetBool("play",true);
			Invoke("StartCartoon",2.9f);
			xingobj.SetActive(false);
			tiaoguoobj.SetActive(false);
		}
	}

	public void StartCartoon(){
		animationobj.GetComponent<Animation>().Play();
		tiaoguoobj.SetActive(true);
		xingobj.SetActive(true);
	}

	public void OutLogo(){
		// Clears the screen to black before the level load.
		GL.Clear(false,true,Color.black);
		Application.LoadLevel("Ending");
	}

	public void FadeOutLogo(){
		FadeInOut.instance.FadeOut();
	}
}
