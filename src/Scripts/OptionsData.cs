/*
 * Serializable settings whose field defaults are used for reset and for values missing from a
 * save.
 */
using System;

[Serializable]
public class OptionsData
{
    public bool isFullScreen = false;
    public float soundVolume = 0.8f;
    public float enviromentVolume = 0.6f;

    public int screenWidth = 1024;
    public int screenHeight = 768;
}
