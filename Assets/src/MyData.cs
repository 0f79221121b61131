/*
 * Survives scene loads and reports a TalkingData session. Start opens the session. On destroy it
 * sends a Data event with the current scene name and a bucketed play time, then ends the session.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyData : MonoBehaviour {

	string applicationname = string.Empty;
	
	// Use this for initialization

	string time = string.Empty;
	void Start () {
		DontDestroyOnLoad (gameObject);
		TalkingDataPlugin.SessionStarted ("YOUR_TALKINGDATA_APP_ID", "UWA_V1.01");
		
	}
	
	void OnDestroy () {
		applicationname = Application.loadedLevelName;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("QuitScence", applicationname);
		// Checks thresholds from largest to smallest; for example, 700 seconds falls in the
		// over-10-minutes bucket. At 1 second or less, time stays empty.
		if (Time.realtimeSinceStartup > 1800.0f)
		{
			time = "玩了很久！！很久！！";
		}
		else if (Time.realtimeSinceStartup > 1200.0f)
		{
			time = "大于20分钟";
		}
		else if (Time.realtimeSinceStartup > 600.0f)
		{
			time = "大于10分钟";
		}
		else if (Time.realtimeSinceStartup > 300.0f)
		{
			time = "大于5分钟";
		}
		else if (Time.realtimeSinceStartup > 60.0f)
		{
			time = "大于1分钟";
		}
		else if (Time.realtimeSinceStartup> 1.0f)
		{
			time = "大于1秒";
		}
		dictionary.Add("PlayTime", time);
		TalkingDataPlugin.TrackEventWithParameters("Data", string.Empty, dictionary);
		TalkingDataPlugin.SessionStoped();
	}
}
