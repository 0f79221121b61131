/*
 * A singleton around this object's UI Image. ChangeFlash shows it at a fixed alpha, CloseFlash
 * hides its object, and BloodFlash pulses its alpha with DOTween.
 */
using UnityEngine;
using DG.Tweening;

public class FlashRed : MonoBehaviour 
{
    public static FlashRed instance;
	private UnityEngine.UI.Image myimage;

    void Awake()
    {
        instance = this;
        myimage = GetComponent<UnityEngine.UI.Image>();
    }

    public void ChangeFlash(float alpha)
    {
        myimage.gameObject.SetActive(true);
        myimage.color = new Color(1, 1, 1, alpha);
    }
    public void BloodFlash()
    {
        // Ends any running flash with id 1001 so rapid hits do not stack tweens.
        DG.Tweening.DOTween.Kill(1001);
        myimage.color = new Color(1, 1, 1, 0);
        DG.Tweening.Tween t = myimage.DOFade(1,0.2f);
		// The two yoyo loops fade the alpha from 0 to 1 in 0.2 s and back, so a flash lasts 0.4 s
		// and ends invisible.
		t.SetLoops(2, DG.Tweening.LoopType.Yoyo);
		t.SetId(1001);
    }
    public void CloseFlash()
    {
        myimage.gameObject.SetActive(false);
    }

}
