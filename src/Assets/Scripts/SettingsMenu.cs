/*
 * Loads saved options into the settings controls and, on each change, stores the new value in
 * PlayerPrefs and applies it at once. Bloom and fullscreen are stored as 1 or 0, volumes as mixer
 * decibels, and resolution as a dropdown index in the reverse order of Screen.resolutions.
 * SetCamera reads the same keys when a scene starts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    [SerializeField] private Toggle bloomToggle;
    [SerializeField] private Toggle fullscreenToggle;
    [SerializeField] private Slider masterSlider;
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Slider sfxSlider;
    [SerializeField] private TMPro.TMP_Dropdown dropdown;
    /// <summary>
    /// Its exposed parameters are named after the PlayerPrefs keys used below.
    /// </summary>
    [SerializeField] private AudioMixer audioMixer;

    // Start is called before the first frame update
    void Start()
    {
        //PlayerPrefs gets for the current menu
        if (PlayerPrefs.GetInt("Bloom", 1) == 1)
        {
            bloomToggle.isOn = true;
        }
        else
        {
            bloomToggle.isOn = false;
        }
        if (PlayerPrefs.GetInt("Fullscreen", 1) == 1)
        {
            fullscreenToggle.isOn = true;
        }
        else
        {
            fullscreenToggle.isOn = false;
        }
        // Converts stored decibels back to the 0 to 1 slider range: -40 gives 0.5, and the default
        // 0 gives 1.
        masterSlider.value = (PlayerPrefs.GetFloat("MasterVolume", 0) + 80) / 80;
        musicSlider.value = (PlayerPrefs.GetFloat("MusicVolume", 0) + 80) / 80;
        sfxSlider.value = (PlayerPrefs.GetFloat("SfxVolume", 0) + 80) / 80;

        //Resolution dropdown fill
        dropdown.ClearOptions();
        Resolution[] resolutions = Screen.resolutions;
        var options = new List<string>(resolutions.Length);
        // Built in reverse, so option 0 is the last entry of Screen.resolutions; ChangeResolution
        // and SetCamera undo this with the same formula.
        for (int i = resolutions.Length - 1; i >= 0; i--)
        {
            // The refresh rate is rounded to a whole number, so 59.94 Hz shows as "60" in a label
            // such as "1920x1080 : 60".
            options.Add(resolutions[i].width.ToString() + "x" + resolutions[i].height.ToString() + " : " + Mathf.RoundToInt(System.Convert.ToInt32(resolutions[i].refreshRateRatio.value)).ToString());
        }
        dropdown.AddOptions(options);
        // Restores the saved index, which refers to the reversed list built above.
        dropdown.value = PlayerPrefs.GetInt("Resolution", 0);
    }

    public void ChangeBloom(bool bloom)
    {
        //Updates bloom setting in the player prefs
        if (bloom)
        {
            PlayerPrefs.SetInt("Bloom", 1);
            // Toggles the Volume on the main camera, the same component SetCamera disables at
            // startup.
            Camera.main.GetComponent<Volume>().enabled = true;
            return;
        }
        PlayerPrefs.SetInt("Bloom", 0);
        Camera.main.GetComponent<Volume>().enabled = false;
    }

    public void ChangeFullscreen(bool full)
    {
        //Updates fullscreen setting on the player prefs
        if (full)
        {
            PlayerPrefs.SetInt("Fullscreen", 1);
            Screen.fullScreen = true;
            return;
        }
        PlayerPrefs.SetInt("Fullscreen", 0);
        Screen.fullScreen = false;
    }

    public void ChangeResolution(int value)
    {
        //Updates the resolution setting in the player prefs and sets it
        Resolution[] resolutions = Screen.resolutions;
        PlayerPrefs.SetInt("Resolution", value);
        // Same reversal as SetCamera: with 5 resolutions, option 0 selects entry 4.
        Screen.SetResolution(resolutions[Mathf.Abs(value - resolutions.Length + 1)].width, resolutions[Mathf.Abs(value - resolutions.Length + 1)].height, Screen.fullScreenMode, resolutions[Mathf.Abs(value - resolutions.Length + 1)].refreshRateRatio);
    }

    public void ChangeMaster(float value)
    {
        //Update just for current scene in AudioMixer because it will keep the value when need in other scenes
        PlayerPrefs.SetFloat("MasterVolume", (value * 80) - 80);
        // Maps the 0 to 1 slider to -80 to 0 dB: 0.5 becomes -40 and 0 becomes -80.
        audioMixer.SetFloat("MasterVolume", (value * 80) - 80);
    }

    public void ChangeMusic(float value)
    {
        // Uses the same slider-to-decibel mapping as ChangeMaster.
        PlayerPrefs.SetFloat("MusicVolume", (value * 80) - 80);
        audioMixer.SetFloat("MusicVolume", (value * 80) - 80);
    }

    public void ChangeSfx(float value)
    {
        // Uses the same slider-to-decibel mapping as ChangeMaster.
        PlayerPrefs.SetFloat("SfxVolume", (value * 80) - 80);
        audioMixer.SetFloat("SfxVolume", (value * 80) - 80);
    }
}
