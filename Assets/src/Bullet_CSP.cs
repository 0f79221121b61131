/*
 * CSP projectile trigger that spawns the hit effect half a second after touching a Player- or
 * Enemy-tagged object other than its own ship.
 */
using UnityEngine;
using System.Collections;

public class Bullet_CSP : MonoBehaviour {

	public Transform ship;//发射子弹的船体

    public int myattack;//子弹攻击力
    public string effectHitname;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name != ship.name)
        {
            if (other.gameObject.tag == "Player" || other.gameObject.tag == "Enemy")
            {
                StartCoroutine(InsEffect(other.transform));
            }
        }
    }

    public IEnumerator InsEffect(Transform pos)
    {
        Vector3 p = Vector3.zero;
        if (pos)
        {
            // The position is read before the wait, so the effect appears where the target was at
            // contact; a destroyed or missing target leaves it at the world origin.
            p = pos.position;
        }
        yield return new WaitForSeconds(0.5f);
        GameObject eff = null;
        CacheManager.instance.PopFromCache("Ship/Effects_Bullet/" + effectHitname, out eff);
        eff.transform.position = p;
        eff.transform.localScale = Vector3.one;
    }
}
