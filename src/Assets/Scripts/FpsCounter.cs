/*
 * Shows an on-screen frame rate. Update counts frames and, each time a 0.5 s real-time window
 * ends, turns the count into frames per second. Separately, it samples the current value once per
 * game-time second until 50 samples have been kept. OnGUI draws the latest value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FPSCounter : MonoBehaviour
{
    private const float fpsMeasurePeriod = 0.5f;
    private int fpsAccumulator;
    private float fpsNextPeriod;
    private int currentFps;
    float lastFpsCheck = 0;


    List<int> fpsPerSeconds = new List<int>();


    private void Start()
    {
        fpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
    }

    private void Update()
    {
        fpsAccumulator++;
        if (Time.realtimeSinceStartup > fpsNextPeriod)
        {
            // Frames per window divided by the window length, for example 31 frames in 0.5 s gives
            // 62 FPS.
            currentFps = (int)(fpsAccumulator / fpsMeasurePeriod);
            fpsAccumulator = 0;
            // Advancing by the period rather than resetting from the current time keeps the
            // windows evenly spaced.
            fpsNextPeriod += fpsMeasurePeriod;
        }

        if (fpsPerSeconds.Count < 50 && Time.time - lastFpsCheck > 1f)
        {
            lastFpsCheck = Time.time;
            fpsPerSeconds.Add(currentFps);

            if (fpsPerSeconds.Count >= 50)
            {
                var average = (int)fpsPerSeconds.Average(a => a);
            }
        }
    }

    private void OnGUI()
    {
        GUI.Label(new Rect(100,0, 100, 50), "FPS: " + currentFps);
    }
}
