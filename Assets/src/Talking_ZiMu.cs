using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Talking_ZiMu : TiShiManagerBase
{

    public Text iniText;
    /// <summary>
    /// 显示字幕表示
    /// </summary>
    private bool showText;

    public Transform CameraPoint;

    private List<TalkingData> _talkingDataList;
    private int index;

    public static Talking_ZiMu instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        showText = false;
    }


    void Update()
    {

        if (showText)
        {
            // The fade is restarted every frame with the same target. ignoreTimeScale set to true
            // keeps it running while time is paused.
            iniText.CrossFadeAlpha(1.0f, 0.3f, true);
        }
        else
        {
            iniText.CrossFadeAlpha(0f, 0.3f, true);
        }
    }

    //重写结束对话
    public override void EndTalking()
    {
        SetShowText(false);
    }

    public override void ReloadTextAndSound(int _secId)
    {
        index = 0;
        _talkingDataList = TalkingManager.GetInstance().GetSectionIdData(_secId);

        SetAndPlaySound(_talkingDataList[0].audioRes);

        ReloadText();
    }

    public override void ReloadText()
    {
        //方向
        if (Vector3.Dot(Camera.main.transform.up, Vector3.up) < 0)
        {

        }

        iniText.text = _talkingDataList[index].GetNameAndWordString(false); ;
        iniText.transform.position = CameraPoint.position;
        // After LookAt toward CameraPoint's parent, the text is turned 180 degrees: about y
        // normally, or about x when the camera's up points below the horizon.
        iniText.transform.LookAt(CameraPoint.parent.transform);

        if (Vector3.Dot(Camera.main.transform.up, Vector3.up) < 0)
        {
            iniText.transform.Rotate(new Vector3(180f, 0, 0));
        }
        else
        {
            iniText.transform.Rotate(new Vector3(0, 180f, 0));
        }        
        SetShowText(true);

        // Cancelling first restarts the 3-second timer, so each new line gets a full 3 seconds.
        CancelInvoke("EndTalking");
        Invoke("EndTalking", 3.0f);//3秒后结束该对话

        index++;

    }

    public void LoadText(int _secId)
    {
        _talkingDataList = TalkingManager.GetInstance().GetSectionIdData(_secId);

        iniText.text = _talkingDataList[0].GetNameAndWordString(false); ;
        iniText.transform.position = CameraPoint.position;
        iniText.transform.LookAt(CameraPoint.parent.transform);

        if (Vector3.Dot(Camera.main.transform.up, Vector3.up) < 0)
        {
            iniText.transform.Rotate(new Vector3(180f, 0, 0));
        }
        else
        {
            iniText.transform.Rotate(new Vector3(0, 180f, 0));
        }
        SetShowText(true);

        CancelInvoke("EndTalking");
        Invoke("EndTalking", 3.0f);//3秒后结束该对话

        this.index = 1;
    }

    /// <summary>
    /// 设置显示字幕状态
    /// </summary>
    public void SetShowText(bool show)
    {
        showText = show;
    }
}
