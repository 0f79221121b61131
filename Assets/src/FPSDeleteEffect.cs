using UnityEngine;

/// <summary>
/// Pooled screen effect that goes back to CacheManager _DeleteTime seconds after PushToCache.
/// </summary>
public class FPSDeleteEffect : MonoBehaviour
{
    public float _DeleteTime = 1.0f;

    public void PushToCache()
    {
        Invoke("PushToCacheCallback", _DeleteTime);
    }

    private void PushToCacheCallback()
    {
        CacheManager.instance.PushToCache(gameObject);
    }
}
