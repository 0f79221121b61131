/*
 * Lets the player grab a focusable object with joystick button 0. On press, ReturnCurPoint picks
 * the tagged object closest to the facing direction, and that object's RayFocus starts scaling. On
 * release, the scaling stops and the held reference is cleared. PickUpPoint is the only state
 * shared between the press and release branches, so a release with nothing held does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class JingYuPickUp : MonoBehaviour {

    /// <summary>
    /// The held target: set on press, cleared on release, and null in between.
    /// </summary>
    Transform PickUpPoint;

    void Start() {

    }

    void Update() {
        // ReturnCurPoint scans every tagged object, and it runs twice on a press frame, once in
        // the test and once in the assignment.
        if (Input.GetKeyDown(KeyCode.JoystickButton0) && ReturnCurPoint() != null) {
            PickUpPoint = ReturnCurPoint();
            PickUpPoint.GetComponent<RayFocus>().RayScale();
            print("ssssssssssss" + PickUpPoint.name);

        }
        if (Input.GetKeyUp(KeyCode.JoystickButton0) && PickUpPoint != null) {
            PickUpPoint.GetComponent<RayFocus>().RayScaleStop();
            PickUpPoint = null;
        }
    }

    /// <summary>
    /// Returns the tagged object that is within 60 units and 15 degrees of forward and has the
    /// smallest angle, or null. For example, with candidates at 10 and 4 degrees, the 4-degree one
    /// wins whatever their distances.
    /// </summary>
    public Transform ReturnCurPoint() {
        // 根据夹角和距离返回精灵元素
        List<GameObject> checkOption = new List<GameObject>();
        GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag("FocuseObjects");
        if (taggedObjects.Length > 0) {
            Vector3 facedir = transform.forward;
            for (int i = 0; i < taggedObjects.Length; i++) {
                if (Vector3.Distance(transform.position, taggedObjects[i].transform.position) < 60) {
                    Vector3 direction = taggedObjects[i].transform.position - transform.position;
                    float angle = Vector3.Angle(direction, facedir);
                    if (angle < 15) {
                        checkOption.Add(taggedObjects[i]);
                    }
                }
            }
            if (checkOption.Count > 0) {
                Transform maxtar = checkOption[0].transform;
                Vector3 direction = maxtar.transform.position - transform.position;
                float angle = Vector3.Angle(direction, facedir);
                for (int i = 1; i < checkOption.Count; i++) {
                    Vector3 directionNext = checkOption[i].transform.position - transform.position;
                    float angleNext = Vector3.Angle(directionNext, facedir);
                    // Strict comparison keeps the earlier candidate when two angles are equal.
                    if (angle > angleNext) {
                        angle = angleNext;  //交换角度
                        maxtar = checkOption[i].transform; //交换物体
                    }
                }
                return maxtar;
            }

        }

        return null;
    }
}
