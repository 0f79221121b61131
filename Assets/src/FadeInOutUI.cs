/*
 * A singleton that drives the Animator of the child "FadeInOut". Each method fires a named
 * trigger, and all but GoBright first activate that child. FadeIn also calls ReviveChangingScene.
 * FadeOut starts GameSceneManager's DelayCall coroutine two seconds later.
 */
using UnityEngine;

public class FadeInOutUI : MonoBehaviour 
{
    public static FadeInOutUI instance;

    private GameObject FadeinoutGameObject;
    private Animator myanimator;
	// Use this for initialization
	void Awake () 
    {
        instance = this;
        FadeinoutGameObject = transform.FindChild("FadeInOut").gameObject;
        myanimator = FadeinoutGameObject.GetComponent<Animator>();
        FadeinoutGameObject.SetActive(false);
	}
	
    public void FadeIn()
    {
        FadeinoutGameObject.SetActive(true);
        myanimator.SetTrigger("in");
        GameSceneManager.GetInstance().ReviveChangingScene();
    }
    public void FadeOut()
    {
        FadeinoutGameObject.SetActive(true);
        myanimator.SetTrigger("out");
		
		Invoke("DelayCall",2);
    }

    public void FadeOutIn()
    {
        FadeinoutGameObject.SetActive(true);
        myanimator.SetTrigger("outin");
    }

    public void GoDark()
    {
        FadeinoutGameObject.SetActive(true);
        myanimator.SetTrigger("dark");

    }
    public void GoBright()
    {
        // The child is not activated here, so the trigger takes effect only if an earlier call
        // left it active.
        myanimator.SetTrigger("bright");

    }
    public void GoNone()
    {
        FadeinoutGameObject.SetActive(true);
        myanimator.SetTrigger("none");
    }
	private void DelayCall()
	{
		// The coroutine runs on this component, so disabling or destroying this object stops it.
		StartCoroutine(GameSceneManager.GetInstance().DelayCall());
	}
}
