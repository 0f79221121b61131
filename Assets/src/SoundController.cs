using UnityEngine;

public class SoundController : MonoBehaviour {

    private AudioSource _as;

	// Use this for initialization
	void Start ()
    {
        _as = GetComponent<AudioSource>();
	}
    

	// Update is called once per frame
	void Update ()
    {
        // Mutes or restores this source each frame, following the background-audio setting.
        _as.volume = AudioEffectManager.Instance.IsPlayBackgroundAudio ? 1f : 0f;
    }
}
