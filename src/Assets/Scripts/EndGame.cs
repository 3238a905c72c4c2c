/*
 * Ends a run. On Start it deletes the save file of the current slot, resets the current save to 0
 * and fades an overlay out. GoToMenu fades the overlay back in and then loads the main menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndGame : MonoBehaviour
{
    [SerializeField] CanvasGroup panel;

    // Start is called before the first frame update
    void Start()
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/Saves/Save" + SaveManager.saveInstance.GetCurrentSave().ToString() + ".inc"))
        {
            System.IO.File.Delete(Application.persistentDataPath + "/Saves/Save" + SaveManager.saveInstance.GetCurrentSave().ToString() + ".inc");
        }
        SaveManager.saveInstance.ChangeCurrentSave(0);

        panel.gameObject.SetActive(true);
        panel.alpha = 1;
        LeanTween.alphaCanvas(panel, 0, 1.5f).setEaseOutExpo().setOnComplete(() => {
            panel.gameObject.SetActive(false);
        });
    }

    public void GoToMenu()
    {
        panel.gameObject.SetActive(true);
        panel.alpha = 0;
        AudioManager.audioInstance.ChangeSoundTracks();
        // The scene loads only after the 1 s fade has finished, so the screen is covered during
        // the switch.
        LeanTween.alphaCanvas(panel, 1, 1f).setEaseOutExpo().setOnComplete(() => {
            SceneManager.LoadScene("Main Menu");
        });
    }
}
