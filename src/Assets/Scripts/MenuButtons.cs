/*
 * Drives the main menu. Start applies stored volumes, fades the first menu in and labels the save
 * slots from files in persistentDataPath/Saves. It also clears the current save and removes any
 * GameManager left from a game scene. GoToMenu switches between submenus. New, load, override and
 * delete all go through SaveManager.saveInstance.ChangeCurrentSave before a scene change or file
 * removal. Override and delete share one confirm panel whose button is rebound each time.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class MenuButtons : MonoBehaviour
{
    [Header("Menus")]
    public GameObject[] menus;

    [Header("Save Buttons")]
    public GameObject[] buttonsNewLoaded;
    public GameObject[] buttonsNewCreate;
    public GameObject[] buttonsLoad;
    public TMP_Text[] textNew;
    public TMP_Text[] textLoad;

    [Header("Confirm Menu")]
    public TMP_Text[] textConfirm;

    [Header("Menus Containers")]
    public GameObject mainMenu;
    public GameObject newSave;
    public GameObject loadSave;
    public GameObject optionsMenu;
    public GameObject aboutMenu;
    public GameObject panel;
    public GameObject confirmPanel;

    [Header("Buttons")]
    public Button confirmButton;
    public Button[] loadButtons;

    [Header("Sound")]
    public AudioMixer audioMixer;

    private void Start()
    {
        //set sound
        audioMixer.SetFloat("MasterVolume", PlayerPrefs.GetFloat("MasterVolume", 0));
        // Each stored volume falls back to 0 when no preference exists, and the value is sent to
        // the mixer's exposed parameter of the same name.
        audioMixer.SetFloat("MusicVolume", PlayerPrefs.GetFloat("MusicVolume", 0));
        audioMixer.SetFloat("SfxVolume", PlayerPrefs.GetFloat("SfxVolume", 0));

        // The first menu fades to full opacity over 2.5 s after a 1 s delay.
        LeanTween.alphaCanvas(menus[0].GetComponent<CanvasGroup>(), 1, 2.5f).setEaseOutExpo().delay = 1;

        WriteSaveNames();
        SaveManager.saveInstance.ChangeCurrentSave(0);

        //check for s_gm and destroy
        if (GameManager.gameInstance != null)
        {
            // Destroy takes effect only at the end of the frame, so gameInstance is still
            // reachable for the UnsetGameManager call that follows.
            Destroy(GameManager.gameInstance.gameObject);
            GameManager.gameInstance.UnsetGameManager();
        }

        foreach (Button button in loadButtons)
        {
            // Each load button gains a soundtrack change in addition to the listeners it already
            // has.
            button.onClick.AddListener(() =>
            {
                AudioManager.audioInstance.ChangeSoundTracks();
            });
        }
    }

    public void WriteSaveNames()
    {
        // Slots are numbered from 1 for the file name and label, and arrays are read at i - 1. The
        // five slot arrays therefore need at least textNew.Length entries each.
        for (int i = 1; i <= textNew.Length; i++)
        {
            if (System.IO.File.Exists(Application.persistentDataPath + "/Saves/Save" + i.ToString() + ".inc"))
            {

                textNew[i - 1].text = "Save " + i.ToString() + " - " + SaveManager.saveInstance.GetCompanyName(i);
                textLoad[i - 1].text = "Save " + i.ToString() + " - " + SaveManager.saveInstance.GetCompanyName(i);

                buttonsNewLoaded[i - 1].SetActive(true);
                buttonsNewCreate[i - 1].SetActive(false);
                buttonsLoad[i - 1].SetActive(true);
            }
            else
            {
                textNew[i - 1].text = "Save " + i.ToString() + " - Empty"; ;
                textLoad[i - 1].text = "Save " + i.ToString() + " - Empty"; ;

                buttonsNewLoaded[i - 1].SetActive(false);
                buttonsNewCreate[i - 1].SetActive(true);
                buttonsLoad[i - 1].SetActive(false);
            }
        }
    }

    public void GoToMenu(string menu)
    {
        switch (menu)
        {
            case "MainMenu":
                // "MainMenu" hides every submenu and switches back to an orthographic camera, and
                // "About" switches to perspective. The other cases only hide the main menu and
                // show their target. An unknown name changes nothing.
                Camera.main.orthographic = true;

                newSave.SetActive(false);
                loadSave.SetActive(false);
                optionsMenu.SetActive(false);
                mainMenu.SetActive(true);
                aboutMenu.SetActive(false);
                break;

            case "NewSave":
                mainMenu.SetActive(false);
                newSave.SetActive(true);

                break;
                

            case "LoadSave":
                mainMenu.SetActive(false);
                loadSave.SetActive(true);
                break;

            case "Settings":
                mainMenu.SetActive(false);
                optionsMenu.SetActive(true);
                break;

            case "About":
                Camera.main.orthographic = false;

                mainMenu.SetActive(false);
                aboutMenu.SetActive(true);
                break;
        }
    }

    public void CreateNewGame(int save)
    {
        SaveManager.saveInstance.ChangeCurrentSave(save);

        // The panel is faded to opaque over 1 s, then after a further 1 s the "NewGame" scene
        // loads with the chosen save already set as current.
        panel.GetComponent<CanvasGroup>().alpha = 0;
        panel.SetActive(true);

        LeanTween.alphaCanvas(panel.GetComponent<CanvasGroup>(), 1, 1f).setEaseOutExpo().setOnComplete(() =>
        {
            LeanTween.delayedCall(1, () =>
            {
                SceneManager.LoadScene("NewGame");
            });
        });
    }

    public void DeleteGame(int save)
    {
        //called by the delete confirm button
        SaveManager.saveInstance.ChangeCurrentSave(0);

        if (System.IO.File.Exists(Application.persistentDataPath + "/Saves/Save"+save.ToString()+".inc"))
        {
            System.IO.File.Delete(Application.persistentDataPath + "/Saves/Save" + save.ToString() + ".inc");
        }

        // Reloading the active scene runs Start again, so the slot labels and buttons reflect the
        // deleted file.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void TryOverride(int save)
    {
        textConfirm[0].text = "Confirm Override";
        textConfirm[1].text = "Are you sure you want to override this save? This action will delete your current save and start a new game";

        confirmPanel.GetComponent<CanvasGroup>().alpha = 0;
        confirmPanel.SetActive(true);
        LeanTween.alphaCanvas(confirmPanel.GetComponent<CanvasGroup>(), 1, 0.5f).setEaseOutExpo();

        // The single confirm button is cleared first so only the latest override or delete request
        // runs.
        confirmButton.onClick.RemoveAllListeners();
        confirmButton.onClick.AddListener(() =>
        {
            CreateNewGame(save);
            AudioManager.audioInstance.PlayButtonSound();
        });
    }

    public void TryDelete(int save)
    {
        textConfirm[0].text = "Confirm Delete";
        textConfirm[1].text = "Are you sure you want to delete this save? This action is permanent.\nLike bro you are going to lose this company, sure?";

        confirmPanel.GetComponent<CanvasGroup>().alpha = 0;
        confirmPanel.SetActive(true);
        LeanTween.alphaCanvas(confirmPanel.GetComponent<CanvasGroup>(), 1, 0.5f).setEaseOutExpo();

        confirmButton.onClick.RemoveAllListeners();
        confirmButton.onClick.AddListener(() =>
        {
            DeleteGame(save);
            AudioManager.audioInstance.PlayButtonSound();
        });
    }

    public void LoadMenu(int save)
    {
        SaveManager.saveInstance.ChangeCurrentSave(save);

        panel.GetComponent<CanvasGroup>().alpha = 0;
        panel.SetActive(true);

        // Same fade-and-wait sequence as CreateNewGame, but it loads the "LoadGame" scene.
        LeanTween.alphaCanvas(panel.GetComponent<CanvasGroup>(), 1, 1f).setEaseOutExpo().setOnComplete(() =>
        {
            LeanTween.delayedCall(1, () =>
            {
                SceneManager.LoadScene("LoadGame");
            });
        });
    }

    public void CloseConfirm()
    {
        confirmPanel.SetActive(false);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
