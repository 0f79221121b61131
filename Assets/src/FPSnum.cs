/*
 * Shows the frame rate in this object's Text. Every updateInterval seconds of real time, it
 * recomputes the rate as frames counted divided by elapsed time and shows the last value in
 * between.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class FPSnum : MonoBehaviour
{
    
    private float lastInterval;
    private int frames=0;
    private int fps;
    public float updateInterval = 0.5f;
 
    public float x_location = 5;
    public float y_location = 5;

    private Text mytext;
    // Use this for initialization
    void Start () {
        mytext = GetComponent<Text>();

    }
	
	// Update is called once per frame
	void Update ()
    {
 
        frames++;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            // Example: 30 frames over 0.52 s gives 57.69, which is truncated to 57.
            fps = (int)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
        }
        mytext.text = fps+"";
	}

    
}
