/*
 * Shows one line of section dialogue at a time on a world-space text placed at a camera anchor,
 * and fades it in or out every frame according to a flag. ReloadTextAndSound loads a section's
 * entries, plays the first entry's sound and shows the first line. Each later ReloadText call
 * shows the next line and schedules EndTalking to clear the flag after the given time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


/// <summary>
/// Talking_haidichenchuan
/// </summary>
public class Talking_haidichenchuan : TiShiManagerBase
{
    public Text iniText;
    private bool showText = false;
    public Transform CameraPoint;

    private List<TalkingData> _talkingDataList;
    private int index;

    void Start()
    {
        showText = false;
    }

    /// <summary>
    /// CrossFadeAlpha is issued again every frame with the current target, so the flag alone
    /// decides whether the text fades toward visible or hidden over 0.3 s.
    /// </summary>
    void Update()
    {
        if (showText)
        {
            iniText.CrossFadeAlpha(1f, 0.3f, true);
        }
        else
        {
            iniText.CrossFadeAlpha(0f, 0.3f, true);
        }
    }

    public override void EndTalking()
    {
        SetShowText(false);
    }

    public void ReloadTextAndSound(int _secId, float _time)
    {
        index = 0;
        _talkingDataList = TalkingManager.GetInstance().GetSectionIdData(_secId);
        // Only the first entry's audio is played here; later ReloadText calls change the text
        // without starting new sound.
        SetAndPlaySound(_talkingDataList[0].audioRes);
        ReloadText(_time);
    }

    public void ReloadText(float _time)
    {
        if (Vector3.Dot(Camera.main.transform.up, Vector3.up) < 0)
        {
            
        }
       
        iniText.text = _talkingDataList[index].GetNameAndWordString(false);

        iniText.transform.position = CameraPoint.position;
        iniText.transform.LookAt(CameraPoint.parent.transform);

        // After LookAt the text is turned 180 degrees: about X when the camera's up has a negative
        // dot with world up (the camera is upside down), otherwise about Y.
        if(Vector3.Dot(Camera.main.transform.up, Vector3.up) < 0)
        {
            iniText.transform.Rotate(new Vector3(180f, 0f, 0f));
        }
        else
        {
            iniText.transform.Rotate(new Vector3(0f, 180f, 0f));
        }

        SetShowText(true);
        // Hides the text after _time seconds; a new call cancels an earlier pending hide.
        CancelInvoke("EndTalking");
        Invoke("EndTalking", _time);
        // index is advanced after showing and is never wrapped or clamped, so callers must keep
        // the number of ReloadText calls within the section's entry count.
        index++;
    }

    public void SetShowText(bool show)
    {
        showText = show;
    }
}
