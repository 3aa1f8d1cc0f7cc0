/*
 * Options form that mirrors OptionsController in its controls. Showing the form reloads the
 * controls from the current options. Apply builds new options from the controls, applies and saves
 * them, then redraws. Reset only puts the defaults into the controls; they take effect when Apply
 * is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class OptionsPanel : Form
{
    public Dropdown resolutionDropdown;
    public Toggle fullscreenTogle;
    public Slider soundSlider;
    public Slider enviromentSldier;
    public Button applyButton;
    public Button resetButton;

    private void Awake()
    {
        applyButton.onClick.AddListener(OnApplyClick);
        resetButton.onClick.AddListener(OnResetClick);
    }

    public override void Show()
    {
        base.Show();
        UpdateUI(Singleton<OptionsController>.Instance.CurrentOptions);
    }

    public override void Hide()
    {
        base.Hide();
        // Also closes the dropdown's open list, so it doesn't stay on screen after the form hides.
        if (resolutionDropdown != null)
            resolutionDropdown.Hide();
    }

    private void OnApplyClick()
    {
        OptionsData data = new OptionsData();

        // The dropdown index is used directly as an index into Screen.resolutions; this works
        // because UpdateUI adds options in that same order.
        data.screenWidth = Screen.resolutions[resolutionDropdown.value].width;
        data.screenHeight = Screen.resolutions[resolutionDropdown.value].height;
        data.isFullScreen = fullscreenTogle.isOn;
        data.soundVolume = soundSlider.value;
        data.enviromentVolume = enviromentSldier.value;

        Singleton<OptionsController>.Instance.SetData(data);
        SaveLoadController.Save();

        UpdateUI(Singleton<OptionsController>.Instance.CurrentOptions);
    }

    private void OnResetClick()
    {
        OptionsData data = new OptionsData();

        UpdateUI(data);
    }

    private void UpdateUI(OptionsData data)
    {
        // Options are rebuilt from Screen.resolutions on every call.
        resolutionDropdown.ClearOptions();
        List<string> options = new List<string>();

        int index = 0;

        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            var resolution = Screen.resolutions[i];
            options.Add(resolution.width + "x" + resolution.height);

            if (data.screenWidth == resolution.width && data.screenHeight == resolution.height)
            {
                // The last matching resolution is selected; if none matches, the first entry is.
                index = i;
            }
        }

        resolutionDropdown.AddOptions(options);

        resolutionDropdown.value = index;

        fullscreenTogle.isOn = data.isFullScreen;
        soundSlider.value = data.soundVolume;
        enviromentSldier.value = data.enviromentVolume;
    }
}
