using System;

public class OptionsController : Singleton<OptionsController>
{
    public OptionsData CurrentOptions;

    public event Action<OptionsData> onOptionsChanged;

    public void SetData(OptionsData data)
    {
        CurrentOptions = data;

        if (onOptionsChanged != null)
            onOptionsChanged(data);
    }
}
