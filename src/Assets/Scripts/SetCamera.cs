/*
 * Applies saved display settings at startup: fullscreen and resolution only in the "Logo Screen"
 * scene, and bloom on this object's Volume in any scene.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public class SetCamera : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Logo Screen")
        {
            //Fullscreen and resolution saved settings
            if(PlayerPrefs.GetInt("Fullscreen", 1) == 1)
            {
                Screen.fullScreen = true;
            }
            else
            {
                Screen.fullScreen = false;
            }
            Resolution[] resolutions = Screen.resolutions;
            int res = PlayerPrefs.GetInt("Resolution", 0);
            // Abs(res - Length + 1) reverses the index to match SettingsMenu's reversed dropdown;
            // with 5 resolutions, saved 0 picks entry 4 and saved 4 picks entry 0.
            Screen.SetResolution(resolutions[Mathf.Abs(res - resolutions.Length + 1)].width, resolutions[Mathf.Abs(res - resolutions.Length + 1)].height, Screen.fullScreenMode, resolutions[Mathf.Abs(res - resolutions.Length + 1)].refreshRateRatio);
        }

        //Bloom saved setting
        if(PlayerPrefs.GetInt("Bloom", 1) != 1)
        {
            // Any saved value other than 1 turns bloom off; a missing key counts as on.
            gameObject.GetComponent<Volume>().enabled = false;
        }
    }
}
