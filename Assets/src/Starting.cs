/*
 * Waits 9 seconds after Start, clears the screen to black and loads CaptianRoom_01.
 */
using UnityEngine;

public class Starting : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Invoke("ReStart", 9);
    }   

    void ReStart()
    {
        GL.Clear(false, true, Color.black); 
        Application.LoadLevel("CaptianRoom_01");
    }
}
