/*
 * A typing round: the player retypes a word picked at random from a fixed list. Six exact matches
 * call WorkSession.NextGame. A mismatch changes nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MiniGameWord : MonoBehaviour
{
    public string[] words = { "apple", "bread", "chair", "dance", "eagle", "frost", "glass", "happy", "ideal", "joker", "knife", "lemon", "magic", "nerve", "ocean", "peach", "queen", "river", "scale", "tiger", "union", "vivid", "water", "xerox", "yield" };
    public string pickedWord;
    public int miniProgress;
    public TMP_Text wordText;
    public TMP_Text miniProgressText;
    public TMP_InputField wordInputField;

    public WorkSession workSession;

    // Start is called before the first frame update
    void Start()
    {
        UpdateMiniProgressText();
        PickWord();
    }

    private void PickWord()
    {
        // The upper bound is exclusive, so indices 0 to 24 cover all 25 words. The same word can
        // be picked twice in a row.
        pickedWord = words[Random.Range(0, 25)];
        wordText.text = pickedWord;
        wordText.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
        LeanTween.scale(wordText.gameObject.GetComponent<RectTransform>(), Vector3.one, 0.4f).setEaseOutExpo();
    }

    private void UpdateMiniProgressText()
    {
        miniProgressText.text = miniProgress.ToString() + "/6";
        miniProgressText.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
        LeanTween.scale(miniProgressText.gameObject.GetComponent<RectTransform>(), Vector3.one, 0.4f).setEaseOutExpo();
    }

    public void CheckWord(string word)
    {
        // The match is exact and case-sensitive, so "Apple" does not match "apple".
        if (pickedWord == word)
        {
            // Progress counts 0 through 5, and the correct word at 5 is the sixth, which ends the
            // round.
            if (miniProgress < 5)
            {
                miniProgress++;
                UpdateMiniProgressText();
                PickWord();

                wordInputField.text = "";
            }
            else
            {
                workSession.NextGame();
            }
        }
    }
}
