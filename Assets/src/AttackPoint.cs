/*
 * Each frame, turns the object toward the Player-tagged object and places it 0.2 along its facing
 * direction from its starting local position, so it sits slightly toward the player; RemoveSelf
 * destroys it.
 */
using UnityEngine;

public class AttackPoint : MonoBehaviour {

    [HideInInspector]
    public Transform followGo;//follow target game object
    private Transform canvas;
    private RectTransform canvas_rect_transform;
    private Transform player;
    private Vector3 init_pos;

	// Use this for initialization
	void Start () {
        canvas = GameObject.Find("CameraCursor/Canvas").transform;
        canvas_rect_transform = canvas.GetComponent<RectTransform>();
        player = GameObject.FindGameObjectWithTag("Player").transform;

        init_pos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
        if (player != null)
        {
            transform.LookAt(player);
            transform.localPosition = init_pos + transform.forward * 0.2f;
        }
	}

    public void RemoveSelf()
    {
        Destroy(this.gameObject);
    }
}
