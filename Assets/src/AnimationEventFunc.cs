/*
 * Relays animation events to the TiShiManagerBase on the child named "TiShi", which Start looks up
 * once. Each public method passes its call through unchanged and does nothing while no manager is
 * cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationEventFunc : MonoBehaviour
{

    TiShiManagerBase manager;

	// Use this for initialization
	void Start () {
        // If the child has no TiShiManagerBase, manager stays null and every relay is ignored.
        // Events fired before Start are also dropped.
        manager = transform.FindChild("TiShi").gameObject.GetComponent<TiShiManagerBase>();
	}

    public void StartTalking()
    {
        if (manager != null)
        {
            manager.StartTalking();
        }
    }

    public void EndTalking()
    {
        if (manager != null)
        {
            manager.EndTalking();
        }
    }

    public void StartSecondAnim()
    {
        if (manager != null)
        {
            manager.StartSecondAnim();
        }
    }

    public void EndSecondAnim()
    {
        if (manager != null)
        {
            manager.EndSecondAnim();
        }
    }

    public void ReloadTextAndSound(int _secID)
    {
        if (manager != null)
        {
            manager.ReloadTextAndSound(_secID);
        }
    }

    public void ReloadText()
    {
        if (manager != null)
        {
            manager.ReloadText();
        }
    }
}
