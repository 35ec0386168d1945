/*
 * Counts Update calls and, each time updateInterval seconds run out, turns the count into frames
 * per second that OnGUI draws at the screen's top-left.
 */
using UnityEngine;

public class CalculateFrameRadio : MonoBehaviour {
    public float updateInterval = 0.5F;
    private float frames = 0.0F;
    private int tempFrames = 0;
    private float timeLeft = 0.0F;

    void Awake()
    {
    }

    void Start()
    {
        timeLeft = updateInterval;
    }

    void Update()
    {
        this.timeLeft -= Time.deltaTime;
        tempFrames++;

        if (this.timeLeft <= 0.0) 
        {
            // For example, 30 frames over 0.5 s gives 60.
            frames = tempFrames/updateInterval;
            tempFrames = 0;
            timeLeft = updateInterval;
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(0,0,100,100),frames.ToString());
    }
}
