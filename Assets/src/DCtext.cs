/*
 * Each key press spawns ten objects at the origin. A instantiates an effect loaded from Resources,
 * B instantiates the assigned prefab, and C takes ten prefab instances from CacheManager.
 */
using UnityEngine;

public class DCtext : MonoBehaviour {

    public GameObject prefab;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.A))
        {
            for(int i = 0; i < 10; i ++)
            {               
                GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Ship/Effects_Bullet/Ship_Miss_01_middle"), Vector3.zero, Quaternion.identity);
            }
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            for (int i = 0; i < 10; i ++)
            {               
                GameObject obj = (GameObject)GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
            }
        }
        if(Input.GetKeyDown(KeyCode.C))
        {
            for(int i = 0; i < 10; i ++)
            {
                GameObject obj = null;
                // PopFromCache returns the instance through the out parameter, and the next line
                // places it ten units up in local space.
                CacheManager.instance.PopFromCache(prefab, out obj);
                obj.transform.localPosition = new Vector3(0, 10, 0);
            }
        }
	}
}
