using UnityEngine;

public class TeachingFire : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Disabled once teachingfire reaches 2, so the fire tutorial does not run again.
        if(PlayerPrefs.GetInt("teachingfire", 0) >= 2)
        {
            enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

	}
}
