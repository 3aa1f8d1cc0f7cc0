/*
 * Holds the current options. SetData stores them, applies the screen resolution and fullscreen
 * mode, then notifies onOptionsChanged subscribers.
 */
using System;

public class OptionsController : Singleton<OptionsController>
{
    public OptionsData CurrentOptions;

    public event Action<OptionsData> onOptionsChanged;

    public void SetData(OptionsData data)
    {
        CurrentOptions = data;
        UnityEngine.Screen.SetResolution(data.screenWidth, data.screenHeight, data.isFullScreen);

        if (onOptionsChanged != null)
            onOptionsChanged(data);
    }
}
