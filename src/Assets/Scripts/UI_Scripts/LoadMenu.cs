/*
 * Loading screen: the first menu fades in after 0.1 s and saved data is loaded. The second menu
 * fades in after 3 s, and the Game scene opens 1.5 s after that fade ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject[] menus;

    // Start is called before the first frame update
    void Start()
    {
        LeanTween.alphaCanvas(menus[0].GetComponent<CanvasGroup>(), 1, 0.5f).setEaseOutExpo().setDelay(0.1f);
        SaveManager.saveInstance.LoadGame();

        LeanTween.alphaCanvas(menus[1].GetComponent<CanvasGroup>(), 1, 1f).setEaseOutExpo().setDelay(3f).setOnComplete( delegate ()
        {
            LeanTween.delayedCall(1.5f, delegate () 
            { 
                SceneManager.LoadScene("Game");
            });
        });
    }
}
