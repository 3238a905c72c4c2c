/*
 * Rebuilds the statistics panel text from GameManager each time the component is enabled. It
 * splits worth into wallet money and assets, which are deposited money plus held coins and stocks
 * at current prices. It also counts employees by occupation and fills statsText slots 0 to 10 in a
 * fixed order.
 */
using UnityEngine;

public class StatsManager : MonoBehaviour
{
    /// <summary>
    /// Needs at least 11 entries; each index has a fixed line of the panel.
    /// </summary>
    [SerializeField] private TMPro.TMP_Text[] statsText;
    [SerializeField] private GameButtons gameButtons;
    [SerializeField] private long totalWorth;
    [SerializeField] private long walletWorth;
    [SerializeField] private long assetsWorth;
    [SerializeField] private int softNumber;
    [SerializeField] private int hardNumber;
    [SerializeField] private int janitorNumber;

    private void OnEnable()
    {
        //Reset counters
        totalWorth = 0;
        walletWorth = 0;
        assetsWorth = 0;
        // Without this reset, the employee counts would keep growing every time the panel is
        // enabled again.
        softNumber = 0;
        hardNumber = 0;
        janitorNumber = 0;

        //Get all values for the different statistics
        walletWorth = GameManager.gameInstance.GetMoney();
        assetsWorth = GameManager.gameInstance.moneyDeposited;

        // Each holding adds units times current price; 3 units at 200 add 600.
        foreach (CryptoCoin coin in GameManager.gameInstance.coins)
        {
            assetsWorth += coin.unitsBought * coin.currentPrice;
        }
        foreach (StockCompany stock in GameManager.gameInstance.companies)
        {
            assetsWorth += stock.currentPrice * stock.unitsBought;
        }
        foreach (Employee employee in GameManager.gameInstance.Employees)
        {
            // Only Hardware, Software and Janitor are counted; any other occupation adds to no
            // counter.
            switch (employee.occupation)
            {
                case Occupation.Hardware:
                    hardNumber++;
                    break;
                case Occupation.Software:
                    softNumber++;
                    break;
                case Occupation.Janitor:
                    janitorNumber++;
                    break;
            }
        }

        //Assign to text
        totalWorth = assetsWorth + walletWorth;
        statsText[0].text = "Company name : " + GameManager.gameInstance.companyName;
        // FormatMonth on GameButtons turns the month number into its display form.
        statsText[1].text = GameManager.gameInstance.day.ToString() + " " + gameButtons.FormatMonth(GameManager.gameInstance.month) + " " + GameManager.gameInstance.year.ToString();
        statsText[2].text = "Total worth : <color=#10C000>$" + totalWorth.ToString("N0") + "</color>";
        statsText[3].text = "In wallet : <color=#10C000>$" + walletWorth.ToString("N0") + "</color>";
        statsText[4].text = "In assets : <color=#10C000>$" + assetsWorth.ToString("N0") + "</color>";
        // currentSpaceIndex must be a valid index into WorkSpaces for this line and the next.
        statsText[5].text = "Current Workspace : " + GameManager.gameInstance.WorkSpaces[GameManager.gameInstance.currentSpaceIndex].spaceName;
        statsText[6].text = "Total employees : " + GameManager.gameInstance.Employees.Count  + " (max " + GameManager.gameInstance.WorkSpaces[GameManager.gameInstance.currentSpaceIndex].employeeCapacity + ")";
        statsText[7].text = "<color=#9933ff>Software</color> : " + softNumber;
        statsText[8].text = "<color=#59ff00>Hardware</color> : " + hardNumber;
        statsText[9].text = "<color=#00a1ff>Janitors</color> : " + janitorNumber;
        statsText[10].text = "Work Sessions completed : " + GameManager.gameInstance.workSessionsCompleted;
    }
}
