/*
 * Sizes a tooltip background, and this object's own RectTransform, to fit the child text. Callers
 * replace that text through SetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageMatchText : MonoBehaviour {

    private Transform TiShi_Image;

    private Transform TiShi_Text;

    private RectTransform Rect_Text;

    private Text Text;

    void Awake()
    {

        TiShi_Image = transform.FindChild("TiShi_Image");

        TiShi_Text = transform.FindChild("TiShi_Image/TiShi_Text");

        Rect_Text = TiShi_Text.GetComponent<RectTransform>();

        Text = TiShi_Text.GetComponent<Text>();

        // The first fit pads the text rect by 50 by 30. Update replaces it from the first frame on
        // with larger padding.
        TiShi_Image.GetComponent<RectTransform>().sizeDelta = new Vector2(Rect_Text.rect.width + 50f, Rect_Text.rect.height + 30f);

    }

    void Update()
    {

        // For a 200 by 40 text rect, both rects become 270 by 120. Recomputing every frame makes
        // them follow text changes made through SetText.
        TiShi_Image.GetComponent<RectTransform>().sizeDelta = new Vector2(Rect_Text.rect.width + 70f, Rect_Text.rect.height + 80f);
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(Rect_Text.rect.width + 70f, Rect_Text.rect.height + 80f);

    }

    /// <summary>
    /// 由外部调用赋值
    /// </summary>
	public void SetText(string str)
    {
        // Text is only assigned in Awake, so calls made before then are ignored.
        if (Text)
        {
            Text.text = str;
        }
    }
    

    void OnDestroy()
    {


    }
	
}
