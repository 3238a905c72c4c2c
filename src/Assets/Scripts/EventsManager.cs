/*
 * Runs the sequence of end-of-day event panels: employees who quit, employees who were upgraded,
 * then bills and revenue when a paycheck is due, and finally a return to the Game scene. Start
 * decides whether a paycheck is due. CheckForEmployeesQuitAndUpgrade then applies every change to
 * GameManager at once, before any panel is shown, so the panels only report results. Buttons page
 * through the lists with NextEmpQuit and NextEmpUpgrade, which share the currentEmp index, and
 * NextPanel skips panels that have nothing to show. Panel index 10 stands for leaving the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class EventsManager : MonoBehaviour
{
    [SerializeField] GameObject[] eventPanels;
    [SerializeField] TMP_Text upgradeText, quitText;
    [SerializeField] TMP_Text salaryBillsText, electricityBillsText, rentBillsText, totalBillsText, finalBillsText;
    [SerializeField] TMP_Text employeeRevPayText, cleanPayText, balancePayText, totalPayText, finalPayText;

    [SerializeField] GameObject imageBills, imagePay, billPanel, payPanel;

    /// <summary>
    /// Filled from GameManager in CheckForEmployeesQuitAndUpgrade; the panels page through them
    /// using currentEmp.
    /// </summary>
    [SerializeField] List<Employee> employeesQuit = new List<Employee>();
    [SerializeField] List<Employee> employeesUpgraded = new List<Employee>();

    /// <summary>
    /// Index into whichever list is being paged; NextPanel resets it to 0 so the next list starts
    /// at its first entry.
    /// </summary>
    [SerializeField] int currentEmp;
    /// <summary>
    /// True when a paycheck is due; it enables the bill and pay panels and their money changes.
    /// </summary>
    [SerializeField] bool eventsPayBill;

    // Start is called before the first frame update
    void Start()
    {
        currentEmp = 0;

        DeactivatePanels();
        // Every 7 days trigger a paycheck and the remainder carries over, so 9 days becomes 2.
        if (GameManager.gameInstance.daySincePaycheck >= 7)
        {
            eventsPayBill = true;
            GameManager.gameInstance.daySincePaycheck = GameManager.gameInstance.daySincePaycheck % 7;
        }

        CheckForEmployeesQuitAndUpgrade();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CheckForEmployeesQuitAndUpgrade()
    {
        employeesQuit = GameManager.gameInstance.GetQuitEmployees();
        employeesUpgraded = GameManager.gameInstance.GetUpgradeEmployees();

        // The money changes happen here, before the player sees the bill and pay panels, so those
        // panels only report them.
        if (eventsPayBill)
        {
            UpdateBillTextAndMoney();
            UpdateRevenueTextAndMoney();
        }

        // Quits and upgrades are applied up front, and the lists keep the Employee objects for
        // display afterwards.
        foreach (Employee empl in employeesQuit)
        {
            GameManager.gameInstance.RemoveEmployee(empl);
        }
        foreach (Employee empl in employeesUpgraded)
        {
            GameManager.gameInstance.UpgradeEmployee(empl);
        }

        // Picks the first panel that has something to show: quit is 0, upgrade 1 and bills 2. With
        // none of these and no paycheck, no panel is activated.
        if (employeesQuit.Count > 0)
        {
            UpdateQuit(employeesQuit[0]);
            ActivatePanel(0);
        }
        else if (employeesUpgraded.Count > 0)
        {
            UpdateUpgrade(employeesUpgraded[0]);
            ActivatePanel(1);
        }
        else
        {
            if (eventsPayBill)
            {
                ActivatePanel(2);
            }
        }
    }

    public void ActivatePanel(int panelIndex)
    {
        // 10 is not a panel index; it leaves the events scene for Game.
        if (panelIndex == 10)
        {
            SceneManager.LoadScene("Game");
            return;
        }
        // Refreshes the texts from the first entries each time, which sets the starting employee
        // for a list being entered.
        if (employeesQuit.Count > 0) { UpdateQuit(employeesQuit[0]); }
        if (employeesUpgraded.Count > 0) { UpdateUpgrade(employeesUpgraded[0]); }
        if (panelIndex == 2) { AnimateIntro(0); }
        if (panelIndex == 3) { AnimateIntro(1); }
        eventPanels[panelIndex].SetActive(true);
    }

    public void DeactivatePanels()
    {
        // Only the first four event panels are hidden, so eventPanels needs at least four entries.
        for (var i = 0; i < 4; i++)
        {
            eventPanels[i].SetActive(false);
        }
    }

    public void NextEmpUpgrade()
    {
        // Advances while entries remain; with 3 upgrades currentEmp goes 0, 1, 2 and then moves on
        // to panel 2.
        if (currentEmp < employeesUpgraded.Count - 1)
        {
            currentEmp += 1;
            UpdateUpgrade(employeesUpgraded[currentEmp]);
        }
        else
        {
            NextPanel(2);
        }
    }
    public void NextEmpQuit()
    {
        if (currentEmp < employeesQuit.Count - 1)
        {
            currentEmp += 1;
            UpdateQuit(employeesQuit[currentEmp]);
        }
        else
        {
            NextPanel(1);
        }
    }

    /// <summary>
    /// Skips forward: no upgrades turns 1 into 2, and no paycheck turns 2 into 10. After the quit
    /// panel with nothing else to show, this goes straight to Game.
    /// </summary>
    public void NextPanel(int panelToActivate)
    {
        DeactivatePanels();
        currentEmp = 0;
        if (panelToActivate == 1 && employeesUpgraded.Count == 0)
        {
            panelToActivate += 1;
        }
        if (panelToActivate == 2 && !eventsPayBill)
        {
            panelToActivate = 10;
        }
        ActivatePanel(panelToActivate);
    }

    public void UpdateBillTextAndMoney()
    {
        int totalSalaries = GameManager.gameInstance.GetTotalSalaries();
        int rent = GameManager.gameInstance.GetRent();
        int electricityCost = GameManager.gameInstance.GetElectricityCost();

        rentBillsText.text = "Total Rent - " + FormatMoneyString(rent);
        electricityBillsText.text = "Total Electricity Cost - " + FormatMoneyString(electricityCost);
        salaryBillsText.text = "Total Salaries - " + FormatMoneyString(totalSalaries);
        totalBillsText.text = "Total Bills - " + FormatMoneyString(rent + electricityCost + totalSalaries);

        // The final balance is computed before RemoveMoney, so it shows the balance after the
        // bills are paid.
        finalBillsText.text = "Final Balance - " + FormatMoneyString(GameManager.gameInstance.GetMoney() - (rent + electricityCost + totalSalaries));
        GameManager.gameInstance.RemoveMoney(totalSalaries + rent + electricityCost);
    }

    public void UpdateRevenueTextAndMoney()
    {
        // The first argument of CalculateTotalRevenue selects which figure is returned; the
        // employee total from argument 1 is passed to the other calls.
        float totalEmployeeRevenue = GameManager.gameInstance.CalculateTotalRevenue(1,0);

        employeeRevPayText.text = "Total Employee Revenue - " + FormatMoneyString((int)totalEmployeeRevenue);
        cleanPayText.text = "Cleanliness Multiplier - " + GameManager.gameInstance.CalculateTotalRevenue(2, (int)totalEmployeeRevenue).ToString();
        balancePayText.text = "Imbalance Multiplier - " + GameManager.gameInstance.CalculateTotalRevenue(0, (int)totalEmployeeRevenue).ToString();
        totalPayText.text = "Total Revenue - " + FormatMoneyString((int)GameManager.gameInstance.CalculateTotalRevenue(10, (int)totalEmployeeRevenue));

        // The shown and added amounts each call CalculateTotalRevenue(10, ...) on their own; the
        // balance shown is money plus that total, computed before AddMoney.
        finalPayText.text = "Final Balance - " + FormatMoneyString((int)GameManager.gameInstance.money + (int)GameManager.gameInstance.CalculateTotalRevenue(10, (int)totalEmployeeRevenue));
        GameManager.gameInstance.AddMoney((int)GameManager.gameInstance.CalculateTotalRevenue(10, (int)totalEmployeeRevenue));
    }

    public void UpdateQuit(Employee emp)
    {
        quitText.text = emp.Name + "\n<color=#" + ColorUtility.ToHtmlStringRGB(GameManager.gameInstance.GetOccupationColor(emp.occupation)) + ">" + emp.occupation.ToString() + "</color>\nLevel - <color=#" + ColorUtility.ToHtmlStringRGB(GameManager.gameInstance.GetLevelColor(emp.occupation, emp.level)) + ">" + emp.level + "</color>";
    }

    public void UpdateUpgrade(Employee emp)
    {
        // Shows emp.level - 1 as the old level and emp.level as the new one, each coloured by
        // GetLevelColor.
        upgradeText.text = emp.Name + "\n<color=#" + ColorUtility.ToHtmlStringRGB(GameManager.gameInstance.GetOccupationColor(emp.occupation)) + ">" + emp.occupation.ToString() + "</color>\nLevel\n" +
            "<color=#" + ColorUtility.ToHtmlStringRGB(GameManager.gameInstance.GetLevelColor(emp.occupation, emp.level - 1)) + ">" + (emp.level - 1) + " -> " + "<color=#" + ColorUtility.ToHtmlStringRGB(GameManager.gameInstance.GetLevelColor(emp.occupation, emp.level)) + ">" + emp.level + "</color>";
    }

    /// <summary>
    /// Section 0 animates the bills image and section 1 the pay image. Each drops in from y = 1000
    /// to -114 over 2 s after a 0.35 s delay, then fades out over 1 s.
    /// </summary>
    public void AnimateIntro(int section)
    {
        if (section == 0)
        {
            imageBills.GetComponentInChildren<CanvasGroup>().alpha = 1;
            // Blocks clicks to the panel underneath until the fade finishes, when the last
            // callback turns this off.
            imageBills.GetComponentInChildren<CanvasGroup>().blocksRaycasts = true;
            imageBills.GetComponent<RectTransform>().localPosition = new Vector3(0, 1000, 0);
            LeanTween.moveY(imageBills.GetComponent<RectTransform>(), -114, 2f).setEaseOutExpo().setDelay(0.35f).setOnComplete(() => {
                LeanTween.alphaCanvas(imageBills.GetComponentInChildren<CanvasGroup>(), 0, 1f).setEaseOutExpo().setOnComplete(() => { imageBills.GetComponentInChildren<CanvasGroup>().blocksRaycasts = false; });
            });
        }
        if (section == 1)
        {
            imagePay.GetComponentInChildren<CanvasGroup>().alpha = 1;
            imagePay.GetComponentInChildren<CanvasGroup>().blocksRaycasts = true;
            imagePay.GetComponent<RectTransform>().localPosition = new Vector3(0, 1000, 0);
            LeanTween.moveY(imagePay.GetComponent<RectTransform>(), -114, 2f).setEaseOutExpo().setDelay(0.35f).setOnComplete(() => {
                LeanTween.alphaCanvas(imagePay.GetComponentInChildren<CanvasGroup>(), 0, 1f).setEaseOutExpo().setOnComplete(() => { imagePay.GetComponentInChildren<CanvasGroup>().blocksRaycasts = false; });
            });
        }
    }

    /// <summary>
    /// Section 0 fades the bill panel and then shows pay panel 3; section 1 fades the pay panel and
    /// leaves for the Game scene.
    /// </summary>
    public void AnimateOutro(int section)
    {
        if (section == 0)
        {
            LeanTween.alphaCanvas(billPanel.GetComponent<CanvasGroup>(), 0, 0.5f).setEaseOutExpo().setDelay(0.3f).setOnComplete(() =>
            {
                DeactivatePanels();
                ActivatePanel(3);
            });
        }
        if (section == 1)
        {
            LeanTween.alphaCanvas(payPanel.GetComponent<CanvasGroup>(), 0, 0.5f).setEaseOutExpo().setDelay(0.3f).setOnComplete(() =>
            {
                ActivatePanel(10);
            });
        }
    }

    /// <summary>
    /// Formats the same way as in BankManager, truncating to two decimals with a B, M or K suffix;
    /// 50000 gives "50.00 K".
    /// </summary>
    public string FormatMoneyString(long money)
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
        return money.ToString();
    }
}
