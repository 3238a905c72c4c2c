/*
 * A timing round. A line bounces between x -450 and 450 while a red target sits at a random x.
 * Pressing Space inside the target three times in a row calls WorkSession.NextGame. A miss resets
 * the count and moves the target.
 */
using UnityEngine;
using TMPro;
using Random = UnityEngine.Random;

public class MiniGameLine : MonoBehaviour
{
    public GameObject redPart;
    public GameObject line;
    public int miniProgress;
    public TMP_Text miniProgressText;

    public WorkSession workSession;

    // Start is called before the first frame update
    void Start()
    {
        SetRed();

        // The first leg reaches 450 in 0.5 s. After that, Move alternates one-second legs: 0 goes
        // to 450, then any other value goes to -450, and each completion calls the opposite
        // direction.
        LeanTween.move(line.GetComponent<RectTransform>(), new Vector3(450, 0, 0), 0.5f).setOnComplete(() =>
        {
            Move(1);
        });

        UpdateMiniProgressText();
    }

    public void Move(int direction)
    {
        if (direction == 0)
        {
            LeanTween.move(line.GetComponent<RectTransform>(), new Vector3(450, 0, 0), 1f).setOnComplete(() =>
            {
                Move(1);
            });
        }
        else
        {
            LeanTween.move(line.GetComponent<RectTransform>(), new Vector3(-450, 0, 0), 1f).setOnComplete(() =>
            {
                Move(0);
            });
        }
    }

    private void SetRed()
    {
        // The target is placed anywhere from -395 to 395 on x.
        redPart.GetComponent<RectTransform>().localPosition = new Vector3(Random.Range(-395f, 395f), 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // A press counts as a hit when the line is within 50 units of the target centre on
            // either side. For example, with the target at 100, any x from 50 to 150 hits.
            if (line.GetComponent<RectTransform>().localPosition.x <= redPart.GetComponent<RectTransform>().localPosition.x + 50 && line.GetComponent<RectTransform>().localPosition.x >= redPart.GetComponent<RectTransform>().localPosition.x - 50)
            {
                //hit
                if (miniProgress < 2)
                {
                    // Progress runs 0, 1, 2, and the hit made at 2 is the third, which ends the
                    // round instead of incrementing.
                    miniProgress++;
                    UpdateMiniProgressText();
                    SetRed();
                }
                else
                {
                    workSession.NextGame();
                }
            }
            else
            {
                SetRed();
                miniProgress = 0;
                UpdateMiniProgressText();
            }
        }
    }

    private void UpdateMiniProgressText()
    {
        miniProgressText.text = miniProgress.ToString() + "/3";
        miniProgressText.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
        LeanTween.scale(miniProgressText.gameObject.GetComponent<RectTransform>(), Vector3.one, 0.4f).setEaseOutExpo();
    }
}
