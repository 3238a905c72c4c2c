/*
 * When the scene starts, it saves the game and fades a panel in over half a second, then loads the
 * Game scene 1.5 seconds after the fade ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoSave : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup panel;

    // Start is called before the first frame update
    void Start()
    {
        SaveManager.saveInstance.SaveGame();

        LeanTween.alphaCanvas(panel, 1, 0.5f).setEaseOutExpo().setDelay(0.1f).setOnComplete(delegate ()
        {
            LeanTween.delayedCall(1.5f, delegate ()
            {
                SceneManager.LoadScene("Game");
            });
        });
    }
}
