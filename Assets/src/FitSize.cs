using UnityEngine;
public class FitSize : MonoBehaviour {
    public RectTransform rectTransform;
    public RectTransform childRectTransform;
    // Use this for initialization
    void Start () {
        rectTransform = GetComponent<RectTransform>();
        // Expects at least one child with a RectTransform.
        childRectTransform = transform.GetChild(0).GetComponent<RectTransform>();
        
    }
	
	// Update is called once per frame
	void Update () {
        // Each frame the height follows the first child's height plus 20, for example a child of
        // 100 gives 120; the width is kept.
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x,childRectTransform.sizeDelta.y+20);
	}
}
