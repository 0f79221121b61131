/*
 * Plays game audio through two child AudioSources named BackGroundSound and EffectSound. The
 * background source loops a track chosen from the current scene's data, and the effect source is
 * shared by voice clips and UI clicks. Clips are loaded from Resources on first use and cached per
 * name. Voice playback takes two steps: SetOnceSound or GetAudioClip stores the clip in a shared
 * field, and PlayOnceSound then plays it. A background change can be deferred so the old track
 * ends first, and Update makes the queued switch. Both on/off settings persist in PlayerPrefs and
 * default to on.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioEffectManager : MonoBehaviour
{
    public static AudioEffectManager Instance;

    public bool IsPlayBackgroundAudio;
    public bool IsPlayOnceAudio;

    private AudioClip _backgroundAudioClip;
    /// <summary>
    /// Holds the last clip looked up by SetOnceSound or GetAudioClip; both PlayOnceSound overloads
    /// play whatever it holds.
    /// </summary>
    private AudioClip _playOnceAudioClip;
    private AudioClip _uiAudioClip;

    private AudioSource _backGroundAudioSource;
    private AudioSource _effectAudioSource;

    Dictionary<string, AudioClip> _onceSoundDic;
    Dictionary<string, AudioClip> _backgroundSoundDic;
    Dictionary<string, AudioClip> _uiSoundDic;

    SceneIdData data = null;
    /// <summary>
    /// Set when a background switch is deferred; Update clears it once the old track stops.
    /// </summary>
    private bool _checkToChange;

    void Awake()
    {
        Instance = this;

        _onceSoundDic = new Dictionary<string, AudioClip>();
        _backgroundSoundDic = new Dictionary<string, AudioClip>();
        _uiSoundDic = new Dictionary<string, AudioClip>();

        _backGroundAudioSource = transform.FindChild("BackGroundSound").GetComponent<AudioSource>();
        _backGroundAudioSource.loop = true;
        _backGroundAudioSource.volume = 0.3f;

        _effectAudioSource = transform.FindChild("EffectSound").GetComponent<AudioSource>();
        _effectAudioSource.loop = false;
        _effectAudioSource.volume = 1f;

        IsPlayBackgroundAudio = (PlayerPrefs.GetInt("setting_play_background_audio", 1) == 1) ? true : false;
        IsPlayOnceAudio = (PlayerPrefs.GetInt("setting_play_once_audio", 1) == 1) ? true : false;
    }

    // Update is called once per frame
    void Update()
    {
        // PlayBackgroundSound turned looping off, so the old track ends on its own. On the first
        // frame the source is silent, the new clip is installed and looped, and it is played only
        // if background audio is still on.
        if (_checkToChange && !_backGroundAudioSource.isPlaying)
        {
            _checkToChange = false;
            _backGroundAudioSource.loop = true;

            _backGroundAudioSource.clip = _backgroundAudioClip;
            if (IsPlayBackgroundAudio)
                _backGroundAudioSource.Play();
        }
    }

    public void PlayBackgroundSetting(bool play = true)
    {
        IsPlayBackgroundAudio = play;
        PlayerPrefs.SetInt("setting_play_background_audio", IsPlayBackgroundAudio ? 1 : 0);
        if (IsPlayBackgroundAudio)
            _backGroundAudioSource.Play();
        else
            _backGroundAudioSource.Pause();
    }
    public void PlayOnceSoundSetting(bool play = true)
    {
        IsPlayOnceAudio = play;
        PlayerPrefs.SetInt("setting_play_once_audio", IsPlayOnceAudio ? 1 : 0);
        // Enabling only saves the flag; disabling also stops the effect source.
        if (IsPlayOnceAudio)
            return;
        _effectAudioSource.Stop();
    }

    public void SetOnceSound(string soundname)
    {
        // A missing file is cached as null, so later calls for that name skip both the load and
        // the error log.
        if (!_onceSoundDic.TryGetValue(soundname, out _playOnceAudioClip))
        {
            _playOnceAudioClip = Resources.Load("Audios/Talking/" + soundname) as AudioClip;
            if (_playOnceAudioClip == null)
            {
                Debug.LogError("没有找到:Audios/Talking/" + soundname);
            }

            _onceSoundDic.Add(soundname, _playOnceAudioClip);
        }
    }

    /// <summary>
    /// Does the same lookup as SetOnceSound, so it also overwrites the shared clip that
    /// PlayOnceSound plays next.
    /// </summary>
    public AudioClip GetAudioClip(string soundname)
    {
        if (!_onceSoundDic.TryGetValue(soundname, out _playOnceAudioClip))
        {
            _playOnceAudioClip = Resources.Load("Audios/Talking/" + soundname) as AudioClip;
            if (_playOnceAudioClip == null)
            {
                Debug.LogError("没有找到:Audios/Talking/" + soundname);
            }

            _onceSoundDic.Add(soundname, _playOnceAudioClip);
        }
        return _playOnceAudioClip;
    }

    public void PlayOnceSound(Vector3 pos)
    {
        if (!IsPlayOnceAudio) return;
        if (_effectAudioSource != null && _playOnceAudioClip != null)
        {
            _effectAudioSource.transform.position = pos;
            // Replacing the clip and calling Play cuts off any voice clip still playing on this
            // source.
            _effectAudioSource.clip = _playOnceAudioClip;
            _effectAudioSource.Play();
        }
    }
    public void PlayOnceSound()
    {
        if (!IsPlayOnceAudio) return;
        if (_effectAudioSource != null && _playOnceAudioClip != null)
        {
            _effectAudioSource.clip = _playOnceAudioClip;
            _effectAudioSource.Play();
        }
    }

    public void SetAndPlayOnceSound(string soundname, Vector3 pos)
    {
        SetOnceSound(soundname);
        PlayOnceSound(pos);
    }
    public void StopOnceSound()
    {
        if (_effectAudioSource != null)
        {
            _effectAudioSource.Stop();
        }
    }

    public float GetCurrentOnceSoundLength()
    {
        return _playOnceAudioClip != null ? _playOnceAudioClip.length : 0;
    }

    //点击按钮音效
    public void PlayUiSound(string soundname)
    {
        if (!_uiSoundDic.TryGetValue(soundname, out _uiAudioClip))
        {
            _uiAudioClip = Resources.Load("Audios/UI/" + soundname) as AudioClip;
            _uiSoundDic.Add(soundname, _uiAudioClip);
        }

        if (!IsPlayOnceAudio)
            return;
        // PlayOneShot layers the click over the current effect clip instead of replacing it; the
        // clip is cached even while effects are off.
        _effectAudioSource.PlayOneShot(_uiAudioClip);
    }

    public void PlayBackgroundSound()
    {
        SceneIdData s = GameSceneManager.GetInstance().GetSceneIdData(-1);
        // 如果相同,返回
        if (data != null && s != null && data.SoundName == s.SoundName)
        {
            return;
        }
        // On the first call data becomes s, so the id difference below is 0.
        if (data == null)
            data = s;

        if (!_backgroundSoundDic.TryGetValue(s.SoundName, out _backgroundAudioClip))
        {
            _backgroundAudioClip = Resources.Load("Audios/BackMuisic/" + s.SoundName) as AudioClip;
            if (_backgroundAudioClip == null)
            {
                Debug.LogError("没有找到:Audios/BackMuisic/" + s.SoundName);
            }
            _backgroundSoundDic.Add(s.SoundName, _backgroundAudioClip);
        }
        // With background audio off the new clip is only installed, so PlayBackgroundSetting can
        // later play the right track.
        if (!IsPlayBackgroundAudio)
        {
            _backGroundAudioSource.clip = _backgroundAudioClip;
            _backGroundAudioSource.Stop();
            return;
        }

        // The previous scene's data decides whether its track should finish first. That deferral
        // applies only when the new id equals or directly follows the old one: old 5 to new 6
        // defers, while 5 to 8 switches at once.
        if (data.CheckPlayPreSoundToEnd())
        {
            if (s.id - data.id == 1 || s.id - data.id == 0)
            {
                _backGroundAudioSource.loop = false;
                _checkToChange = true;
            }
            else
            {
                _checkToChange = false;
                _backGroundAudioSource.loop = true;
                _backGroundAudioSource.clip = _backgroundAudioClip;
                _backGroundAudioSource.Play();
            }
        }
        else
        {
            _checkToChange = false;
            _backGroundAudioSource.loop = true;
            _backGroundAudioSource.clip = _backgroundAudioClip;
            _backGroundAudioSource.Play();
        }
        data = s;
    }
}
