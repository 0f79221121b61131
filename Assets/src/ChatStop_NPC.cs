/*
 * Sends "StopChatBecauseOtherStartChat" with the parameter to every script on this object and its
 * children, ignoring objects with no receiver.
 */
using UnityEngine;

public class ChatStop_NPC : MonoBehaviour 
{
    public void StopAllNpcChatExceptSelf(object parameter)
    {
        BroadcastMessage("StopChatBecauseOtherStartChat",parameter,SendMessageOptions.DontRequireReceiver);
    }
}
