/*
 * Runs one work session of four mini-games in random order: Start shuffles the miniGames array and
 * shows the first, each NextGame call hides the current game and shows the next, and the fourth
 * completion pays the player through FinishSes. Continue then advances six days and ends the day
 * through GameButtons.
 */
using UnityEngine;
using TMPro;

public class WorkSession : MonoBehaviour
{
    public int completedGames = 0;
    public TMP_Text progress;
    public TMP_Text moneyMadeText;
    public GameObject[] miniGames;
    public GameObject quitButton;
    public GameObject exitMenuPanel;
    public GameObject exitMenu;
    public GameObject finishMenu;
    public GameButtons gameButtons;

    
    void Start()
    {
        RandomizeGames();
        UpdateProgressText();
        miniGames[completedGames].SetActive(true);
    }

    /// <summary>
    /// A completedGames of 0 to 2 swaps to the next game; at 3 the last game and the quit button
    /// are hidden, the count reaches 4 and the session finishes, so miniGames needs at least four
    /// entries.
    /// </summary>
    public void NextGame()
    {
        if(completedGames<3)
        {
            miniGames[completedGames].SetActive(false);
            miniGames[completedGames+1].SetActive(true);
        }
        else
        {
            miniGames[completedGames].SetActive(false);
            quitButton.SetActive(false);
        }
        completedGames++;

        UpdateProgressText();

        if (completedGames >= 4)
            FinishSes();
    }
    void RandomizeGames()
    {
        // Fisher–Yates shuffle from the end; slot 0 needs no pass of its own.
        for (int i = miniGames.Length-1; i >0; i--)
        {
            int randomIndex = Random.Range(0, i+1);
            var temp = miniGames[randomIndex];
            miniGames[randomIndex] = miniGames[i];
            miniGames[i] = temp;
        }
    }
    void UpdateProgressText()
    {
        progress.text = completedGames.ToString() + "/" + "4";
        // Pops the counter to 1.5× scale and eases it back to 1 over 0.6 s.
        progress.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
        LeanTween.scale(progress.gameObject.GetComponent<RectTransform>(), Vector3.one, 0.6f).setEaseOutExpo();
    }
    public void TryExitSes()
    {
        exitMenuPanel.SetActive(true);
        exitMenu.GetComponent<RectTransform>().localPosition = new Vector3(0, -900, 0);
        LeanTween.moveY(exitMenu.GetComponent<RectTransform>(), 0, 0.5f).setEaseOutExpo();
    }
    public void DontExit()
    {
        exitMenuPanel.SetActive(false);
    }
    public void ExitSes()
    {
        gameButtons.StopWork();
    }
    public void FinishSes()
    {

        finishMenu.SetActive(true);
        GameManager.gameInstance.workSessionsCompleted++;

        // Pay depends on the session count after incrementing, and Random.Range's int maximum is
        // exclusive: sessions 1–5 pay 1,000–3,500, the 6th to 20th 3,500–5,000, and beyond 100
        // 9,500–11,000.
        int money = 0;
        if (GameManager.gameInstance.workSessionsCompleted <= 5)
            money = Random.Range(1000, 3501);
        else if (GameManager.gameInstance.workSessionsCompleted <= 20)
            money = Random.Range(3500, 5001);
        else if (GameManager.gameInstance.workSessionsCompleted <= 50)
            money = Random.Range(5000, 7501);
        else if (GameManager.gameInstance.workSessionsCompleted <= 100)
            money = Random.Range(7501, 9501);
        else
            money= Random.Range(9500, 11001);
        
        moneyMadeText.text = "+" + FormatMoneyStringWork(money);
        GameManager.gameInstance.money += money;

        finishMenu.GetComponent<CanvasGroup>().alpha = 0;
        LeanTween.alphaCanvas(finishMenu.GetComponent<CanvasGroup>(),1, 2.5f).setEaseOutExpo().setDelay(0.5f);
    }
    public void Continue()
    {
        // Advances six days before ending the day.
        for (int i = 0; i < 6; i++)
        {
            GameManager.gameInstance.AddDay();
        }
        gameButtons.EndDay();
    }
    /// <summary>
    /// Same truncating format as the stock screen: 3,499 shows as "3.49 K".
    /// </summary>
    public string FormatMoneyStringWork(int money)
    {
        if (money >= 1000000000)
        {
            return (money / 1000000000) + "." + ((money / 10000000) % 100).ToString("d2") + " B";
        }
        else if (money >= 1000000)
        {
            return (money / 1000000) + "." + ((money / 10000) % 100).ToString("d2") + " M";
        }
        else if (money >= 1000)
        {
            return (money / 1000) + "." + ((money / 10) % 100).ToString("d2") + " K";
        }
        else
        {
            return money.ToString();
        }
    }

}
