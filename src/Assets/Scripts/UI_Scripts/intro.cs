/*
 * Startup sequence: the logo fades in at 1 s and out at 4 s, and the text fades in at 5.5 s and
 * out at 7 s. From 8.5 s the camera background brightens from black to dark grey over 2 s, and
 * then Main Menu loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class intro : MonoBehaviour
{
    public CanvasGroup logo;
    public CanvasGroup text;
    public Camera cameraGame;

    private void Start()
    {
        LeanTween.alphaCanvas(logo, 1, 1f).setEaseInOutSine().delay = 1f;

        LeanTween.alphaCanvas(logo, 0, 1f).setEaseInOutSine().delay = 4f;

        LeanTween.alphaCanvas(text, 1, 1f).setEaseInOutSine().delay = 5.5f;

        LeanTween.alphaCanvas(text, 0, 1f).setEaseInOutSine().delay = 7f;


        LeanTween.value(0f, .1f, 2f).setOnComplete(delegate ()
        {
            SceneManager.LoadScene("Main Menu");
        }).setEaseInOutSine().setOnUpdate((float value) => {
            cameraGame.backgroundColor = new Color(value, value, value);
        }).delay = 8.5f;
    }
}
