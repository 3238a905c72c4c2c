/*
 * Animates a text spinner by cycling |, /, - and \ every 0.2 seconds, checking Time.time each
 * frame to decide when to change.
 */
using UnityEngine;
using TMPro;

public class LoadingTextAnimation : MonoBehaviour
{
    [SerializeField]
    private TMP_Text loadingText;
    private int animateProgress;
    private float timeToAnimate;

    // Start is called before the first frame update
    void Start()
    {
        // The first character appears 0.1 s after Start.
        timeToAnimate = Time.time + 0.1f;
    }

    // Update is called once per frame
    void Update()
    {
        if (timeToAnimate <= Time.time)
        {
            // The counter modulo 4 picks the character, so the sequence repeats every four steps.
            switch (animateProgress % 4)
            {
                case 0:
                    loadingText.text = "|";
                    break;
                case 1:
                    loadingText.text = "/";
                    break;
                case 2:
                    loadingText.text = "-";
                    break;
                case 3:
                    loadingText.text = "\\";
                    break;
            }

            animateProgress += 1;
            timeToAnimate = Time.time + 0.2f;
        }
    }
}
