/*
 * A number-guessing round: the player types guesses for a random number from 1 to 1000 and sees
 * "<" or ">" hints. A correct guess hands control to WorkSession.NextGame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MiniGameGuess : MonoBehaviour
{
    public int solution;
    public TMP_Text solutionGuessText;
    public TMP_InputField SolutionField;

    public WorkSession workSession;

    void Start()
    {
        solution = Random.Range(1, 1001); 
    }

    public void CheckSolution(string solutionText)
    {
        int solutionTry;
        // If parsing fails, solutionTry is left at 0, which is below any solution, so a bad entry
        // shows "<".
        int.TryParse(solutionText, out solutionTry);
        if (solutionTry == solution)
        {
            workSession.NextGame();
        }
        else
        {
            if (solutionTry < solution)
            {
                solutionGuessText.text = "<";
            }
            else if (solutionTry > solution)
            {
                solutionGuessText.text = ">";
            }
        }

        // The field is cleared and the hint pulses after every guess, right or wrong.
        SolutionField.text = "";

        AnimateGuessText();
    }

    private void AnimateGuessText()
    {
        solutionGuessText.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
        LeanTween.scale(solutionGuessText.gameObject.GetComponent<RectTransform>(), Vector3.one, 0.4f).setEaseOutExpo();
    }
}
