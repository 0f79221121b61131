/*
 * Keeps this dialogue object facing the OVRCameraRig under the Player-tagged object. In the
 * KLH_VR_Fight_03 scene it destroys its own GameObject instead.
 */
using UnityEngine;
//对话看向人物
public class TalkLook : MonoBehaviour
{
    public Transform target;
    public Transform background;
	public TextMesh mytest;
       
    void Start()
    {
		if(Application.loadedLevelName=="KLH_VR_Fight_03")
			Destroy(this.gameObject);
        target = GameObject.FindGameObjectWithTag("Player").transform.FindChild("OVRCameraRig");
    }

    void Update()
    {
        if (target != null)
        {
            transform.LookAt(target,Vector3.up);
        }
    }
}
