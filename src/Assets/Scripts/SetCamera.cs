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
            Resolution[] ts = Screen.resolutions;
            int res = PlayerPrefs.GetInt("Resolution", 0);
            Screen.SetResolution(ts[Mathf.Abs(res - ts.Length + 1)].width, ts[Mathf.Abs(res - ts.Length + 1)].height, Screen.fullScreenMode, ts[Mathf.Abs(res - ts.Length + 1)].refreshRateRatio);
        }

        //Bloom saved setting
        if(PlayerPrefs.GetInt("Bloom", 1) != 1)
        {
            gameObject.GetComponent<Volume>().enabled = false;
        }
    }
}
