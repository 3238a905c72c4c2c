/*
 * An arithmetic round: it shows a random addition or subtraction of two numbers from 1 to 100.
 * Three correct answers call WorkSession.NextGame. Wrong or unparsable input is ignored.
 */
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

public class MiniGameMath : MonoBehaviour
{
    public int miniProgress;
    public int firstNum;
    public int secondNum;
    public int solution;
    public TMP_Text problem;
    public TMP_Text miniProgressText;
    public TMP_InputField mathInputField;

    public WorkSession workSession;

    // Start is called before the first frame update
    void Start()
    {
        GenerateProblem();
        UpdateMiniProgressText();
    }

    private void GenerateProblem()
    {
        firstNum = Random.Range(1, 101);
        secondNum = Random.Range(1, 101);

        // Random.Range(1, 3) yields 1 or 2, giving an even chance of addition or subtraction.
        if (Random.Range(1, 3) == 1)
        {
            solution = firstNum+secondNum;
            problem.text = firstNum.ToString() + " + " + secondNum.ToString() + " =";
        }
        else
        {
            // Subtraction can go negative, for example 12 - 40 = -28, which int.TryParse accepts
            // when typed with the minus sign.
            solution = firstNum - secondNum;
            problem.text = firstNum.ToString() + " - " + secondNum.ToString() + " =";
        }

        
    }

    public void CheckSolution(string solutionText)
    {
        int solutionTry;
        if (int.TryParse(solutionText, out solutionTry) && solutionTry == solution)
        {
            // Progress 0 and 1 advance to a new problem; a correct answer at 2 is the third and
            // ends the round without clearing the field.
            if (miniProgress < 2)
            {
                mathInputField.text = "";
                miniProgress++;
                UpdateMiniProgressText();
                GenerateProblem();
            }
            else
            {
                workSession.NextGame();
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
