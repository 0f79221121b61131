using UnityEngine;

/// <summary>
/// Returns a pooled effect to CacheManager after time seconds of being active.
/// </summary>
public class InvokeHide : MonoBehaviour
{
	public float time;
	private float t = 0;

	// Use this for initialization
	void Start ()
    {		
	}
	
	// Update is called once per frame
    void Update()
    {
        if (gameObject.activeSelf)
        {
            t += Time.deltaTime;
            if (t >= time)
            {
                HideThis();
            }
        }
    }

    void HideThis()
    {
        // The timer is reset before the push so the instance counts from zero when it is reused.
        t = 0;
        CacheManager.instance.PushToCache(gameObject);
    }

}
