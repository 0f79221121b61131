/*
 * Each frame, casts a ray from this object along its forward axis, up to 200 units against
 * rayMask, and tracks the hit object in curobj. It sends RayIn on entering a target, RayOut on
 * leaving, and RayClick on a press; targets without handlers ignore these messages.
 */
using UnityEngine;

public class RayAttack:MonoBehaviour {
   public GameObject cursorobj;
	 bool onlyone;
	public LayerMask rayMask;
	GameObject curobj;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 dow = transform.TransformDirection (Vector3.forward) * 100;


		RaycastHit hit;
		Ray ray = new Ray (transform.position, transform.forward);

		if (Physics.Raycast (ray, out hit,200,rayMask)) {

			if(curobj==null)
			{
				curobj=hit.collider.gameObject;
				hit.collider.gameObject.SendMessage("RayIn",SendMessageOptions.DontRequireReceiver);
			}
			if(curobj!=hit.collider.gameObject)
			{
				curobj.SendMessage("RayOut",SendMessageOptions.DontRequireReceiver);
				curobj=hit.collider.gameObject;
				hit.collider.gameObject.SendMessage("RayIn",SendMessageOptions.DontRequireReceiver);
			}
			// Targets that carry a KeyCodeBase are clicked with their own KeyCode or Space. Other
			// targets are clicked with the GearVR fire flag, joystick button 0 or Space.
			KeyCodeBase koj=hit.collider.gameObject.GetComponent<KeyCodeBase>();
			if(koj!=null){

				if(JoystickManager.isGearVR && Input.GetButtonDown("Fire1"))
				{
					curobj.SendMessage("RayClick",SendMessageOptions.DontRequireReceiver);
					// Clearing curobj after a click means the next frame that still hits this
					// object treats it as new and sends RayIn again.
					curobj=null;
				}
				if (Input.GetKeyDown (koj.KeyCode)|| Input.GetKeyDown(KeyCode.Space)) {
					curobj.SendMessage("RayClick",SendMessageOptions.DontRequireReceiver);
					curobj=null;
				}

			}else
            {

				if(JoystickManager.GearVR_Fire_Down|| Input.GetKeyDown(KeyCode.Joystick1Button0)|| Input.GetKeyDown(KeyCode.Space))
				{
					curobj.SendMessage("RayClick",SendMessageOptions.DontRequireReceiver);
					curobj=null;
				}

			}

	
		}else{
			if(curobj!=null)
			{
				curobj.SendMessage("RayOut",SendMessageOptions.DontRequireReceiver);
				curobj=null;
			}
		}

	}
}
