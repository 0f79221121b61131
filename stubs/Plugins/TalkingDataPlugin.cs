// Stand-in for the TalkingData analytics plug-in (TalkingDataPlugin), not the real thing: nothing is sent;
// each call is logged as one line. Only the members the game's scripts call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataPlugin
{
    public static void SessionStarted(string appKey, string channelId)
    {
        Debug.Log("TalkingDataPlugin.SessionStarted(" + appKey + ", " + channelId + ")");
    }

    public static void SessionStoped()
    {
        Debug.Log("TalkingDataPlugin.SessionStoped()");
    }

    public static void TrackEventWithParameters(string actionId, string categoryId, Dictionary<string, object> parameters)
    {
        string args = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value).ToArray());
        Debug.Log("TalkingDataPlugin.TrackEventWithParameters(" + actionId + ", " + categoryId + ", {" + args + "})");
    }
}
