/*
 * Handles the in-game pause menu. Closing it restores time and the audio filter. Exiting advances
 * a day, saves and plays fade-ins before the "Main Menu" scene loads. CheckPause reports whether
 * the menu may still be dismissed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    [SerializeField] private bool canUnpause = true;
    public bool CheckPause()
    {
        return canUnpause;
    }

    [SerializeField] private GameObject settingsPanel;
    [SerializeField] private GameObject[] menus;

    public void OpenSettings()
    {
        settingsPanel.SetActive(true);
    }

    public void CloseSettings()
    {
        settingsPanel.SetActive(false);
    }

    public void CloseMenu()
    {
        // Time resumes at normal speed and the low-pass cutoff is set to 5000.
        Time.timeScale = 1;
        AudioManager.audioInstance.ChangeLowPass(5000); 

        this.gameObject.SetActive(false);
    }

    public void ExitAndSave()
    {
        canUnpause = false;

        menus[2].SetActive(true);

        Time.timeScale = 1f;

        // The day is advanced before SaveGame runs, so the saved state includes that day.
        GameManager.gameInstance.AddDay();
        SaveManager.saveInstance.SaveGame();

        AudioManager.audioInstance.ChangeSoundTracks();

        LeanTween.alphaCanvas(menus[0].GetComponent<CanvasGroup>(), 1, 0.5f).setEaseOutExpo().setDelay(0.1f);
        // menus[0] fades in after 0.1 s. menus[1] fades in after 3 s over 1 s, and 1.5 s after
        // that the main menu scene loads, about 5.5 s in all.
        LeanTween.alphaCanvas(menus[1].GetComponent<CanvasGroup>(), 1, 1f).setEaseOutExpo().setDelay(3).setOnComplete(() =>
        {
            LeanTween.delayedCall(1.5f, () =>
            {
                SceneManager.LoadScene("Main Menu");
            });
        });
    }
}
