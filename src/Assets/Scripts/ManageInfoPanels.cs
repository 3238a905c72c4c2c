/*
 * Runs the employee management pop-up. ManageTabSquare calls SetTextPanel and then
 * ActivateManagePanel. SetTextPanel fills the main, raise and fire panels from the tab's employee.
 * It also rebinds the raise and fire buttons to that tab and enables or disables the raise option.
 * The raise and fire actions change the employee record in GameManager.gameInstance.Employees.
 * They then refresh ManageEmployeesMenu, and firing also refreshes GameButtons. The panel state is
 * kept in the serialized UI references, so every open rewrites the texts and listeners for the
 * chosen employee.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ManageInfoPanels : MonoBehaviour
{
    [Header("Main Panel")]
    public TMP_Text mainNameText;
    public TMP_Text mainOccupationText;
    public TMP_Text mainLevelText;
    public TMP_Text mainSalaryText;
    public TMP_Text mainDaysText;

    [Header("Raise Panel")]
    public TMP_Text raiseTitle;
    public TMP_Text raiseContent;

    [Header("Fire Panel")]
    public TMP_Text fireTitle;

    [Header("Game Objects")]
    public GameObject managePanel; //The canvas
    public GameObject managePanelBackground;
    public GameObject raisePanel;
    public GameObject firePanel;

    [Header("Buttons")]
    public Button raiseButton;
    public Button raiseButtonMain;
    public Button fireButton;

    [Header("Other")]
    public ManageEmployeesMenu manageEmployeesMenu;
    public GameButtons gameButtons;

    // Start is called before the first frame update
    void Start()
    {
        // All four objects start hidden, so nothing of the manage UI shows until a tab's manage
        // button opens it.
        managePanel.SetActive(false);
        managePanelBackground.SetActive(false);
        raisePanel.SetActive(false);
        firePanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetTextPanel(ManageTabSquare tab)
    {
        //change main panel
        mainNameText.text = tab.employee.Name;
        // Each value is wrapped in a TMP rich-text colour tag. The tag uses the hex colour of the
        // matching label on the tab, so the panel keeps the same colours as the list entry.
        mainOccupationText.text = "Occupation : <color=#" + ColorUtility.ToHtmlStringRGB(tab.occupation.color) + ">" + tab.employee.occupation.ToString() + "</color>"; ;
        mainLevelText.text = "Level of experience : <color=#" + ColorUtility.ToHtmlStringRGB(tab.level.color) + ">" + tab.employee.level.ToString() + "</color>";
        mainSalaryText.text = "Current salary : <color=#" + ColorUtility.ToHtmlStringRGB(tab.salary.color) + ">" + tab.employee.salary.ToString() + "</color>";
        mainDaysText.text = "Days in company : " + tab.employee.daysInCompany.ToString();

        //change raise panel
        raiseTitle.text = "Raise for " + tab.employee.Name + "?";
        // The amount shown uses the same salary * 15 / 100 expression that RaiseButtonActions
        // adds, so the offer matches what is applied.
        raiseContent.text = "Would you like to offer this employee a <color=#10C000>15%+</color> salary increase? This will raise their salary by <color=#10C000>" + (tab.employee.salary*15/100).ToString() + "</color> and encourage them to remain with the company longer.";

        //change fire panel
        SetFireMenu(tab);

        //button actions
        raiseButton.onClick.RemoveAllListeners();
        // Listeners are cleared before this one is added. Reopening the panel for another employee
        // therefore replaces the handler instead of stacking it. The lambda captures this tab.
        raiseButton.onClick.AddListener(() =>
        {
            AudioManager.audioInstance.PlayButtonSound();
            raiseButton.gameObject.GetComponent<ButtonAnimation>().UnHover();

            RaiseButtonActions(tab);
        });

        //days till leave
        if (GameManager.gameInstance.Employees.Find(emp => emp.Name == tab.employee.Name && emp.occupation == tab.employee.occupation && emp.salary == tab.employee.salary).daysTillLeave >= 
            GetRandomDaysUntilLeaving(tab.employee.occupation, tab.employee.level) * 1.75f)
        {
            //disable raise button
            raiseButtonMain.GetComponent<ButtonAnimation>().enabled = false;
            // This branch runs when the listed employee's daysTillLeave is at least 1.75 times the
            // table value. For Software level 3 that is 115 * 1.75 = 201.25, so 202 days or more
            // disables the raise.
            raiseButtonMain.GetComponentInChildren<TMP_Text>().fontStyle = FontStyles.Strikethrough;
            raiseButtonMain.interactable = false;
            raiseButtonMain.gameObject.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        }
        else
        {
            //enable raise button
            raiseButtonMain.GetComponent<ButtonAnimation>().enabled = true;
            // Every setting changed in the disable branch is restored here. The same button is
            // reused for each employee, so a previously blocked state must be undone.
            raiseButtonMain.GetComponentInChildren<TMP_Text>().fontStyle = FontStyles.Normal;
            raiseButtonMain.interactable = true;
            raiseButtonMain.gameObject.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        }
    }

    public void RaiseButtonActions(ManageTabSquare tab)
    {
        // The record is found by name, salary and occupation; List.Find returns the first entry
        // that matches all three.
        Employee employee = GameManager.gameInstance.Employees.Find(emp => 
            emp.Name == tab.employee.Name && emp.salary == tab.employee.salary && emp.occupation == tab.employee.occupation);

        // Each raise adds 30% of the table value, truncated to int. For Software level 3 that is
        // (int)(115 * 0.3f) = 34 days.
        employee.daysTillLeave += (int)(GetRandomDaysUntilLeaving(tab.employee.occupation, tab.employee.level) * 0.3f);

        //increase salary by 15% percent
        employee.salary += (tab.employee.salary * 15 / 100);
        // The panel is rebuilt, so the new salary text and the raise button's enabled state are
        // recomputed. The employee list is redrawn, and then the raise dialog closes.
        SetTextPanel(tab);
        manageEmployeesMenu.ListEmployees();

        CloseRaiseMenu();
    }

    public void ActivateManagePanel()
    {
        managePanel.SetActive(true);
        managePanelBackground.SetActive(true);

        // The panel starts 900 units below its resting place and the background starts
        // transparent. The tweens then slide the panel up to y 0 over 0.6 s and fade the
        // background in over 0.25 s.
        managePanel.GetComponent<RectTransform>().localPosition = new Vector3(0, -900, 0);
        managePanelBackground.GetComponent<CanvasGroup>().alpha = 0;
        
        LeanTween.moveY(managePanel.GetComponent<RectTransform>(), 0, 0.6f).setEaseOutExpo();
        LeanTween.alphaCanvas(managePanelBackground.GetComponent<CanvasGroup>(), 1, 0.25f).setEaseOutExpo();
    }

    public void CloseManagePanel()
    {
        managePanel.SetActive(false);
        managePanelBackground.SetActive(false);
    }

    public void OpenRaiseMenu()
    {
        raisePanel.SetActive(true);
    }

    public void CloseRaiseMenu()
    {
        raisePanel.SetActive(false);
    }

    public void OpenFireMenu()
    {
        firePanel.SetActive(true);
    }

    public void SetFireMenu(ManageTabSquare tab)
    {
        fireTitle.text = "Fire " + tab.employee.Name + "?";
        // The label shows three times the salary, the same amount TryFire checks and deducts.
        fireButton.GetComponentInChildren<TMP_Text>().text = "Yes (-" + (tab.employee.salary * 3) + ")";

        //button actions
        fireButton.onClick.RemoveAllListeners();
        fireButton.onClick.AddListener(() =>
        {
            AudioManager.audioInstance.PlayButtonSound();
            fireButton.GetComponent<ButtonAnimation>().UnHover();

            TryFire(tab);
        });
    }

    public void TryFire(ManageTabSquare tab)
    {
        // The fire dialog closes first in every case. If money is below the cost, nothing else
        // happens and the manage panel stays open.
        CloseFireMenu();
        //pay 3 months of salary
        if (GameManager.gameInstance.money >= tab.employee.salary * 3)
        {
            GameManager.gameInstance.money -= tab.employee.salary * 3;
            Employee emp_del = GameManager.gameInstance.Employees.Find(emp =>
                emp.Name == tab.employee.Name && emp.occupation == tab.employee.occupation && emp.salary == tab.employee.salary);
            // After removal, the list and its title are refreshed, the manage panel is closed, and
            // the money and date text is redrawn to show the payment.
            GameManager.gameInstance.Employees.Remove(emp_del);
            manageEmployeesMenu.ListEmployees();
            manageEmployeesMenu.UpdateTitleText();

            CloseManagePanel();

            gameButtons.UpdateMoneyAndDateText();
        }
    }

    public void CloseFireMenu()
    {
        firePanel.SetActive(false);
    }


    /// <summary>
    /// Returns a fixed value from a table keyed by occupation and level 1 to 5. Janitor level 5
    /// gives 60 where the other two occupations give 70. Any other occupation or level reaches the
    /// final return of 0.
    /// </summary>
    public int GetRandomDaysUntilLeaving(Occupation employeeType, int level)
    {
        switch (employeeType)
        {
            case Occupation.Software:
                switch (level)
                {
                    case 1:
                        return 160;
                    case 2:
                        return 140;
                    case 3:
                        return 115;
                    case 4:
                        return 90;
                    case 5:
                        return 70;
                    default:
                        break;
                }
                break;

            case Occupation.Hardware:
                switch (level)
                {
                    case 1:
                        return 160;
                    case 2:
                        return 140;
                    case 3:
                        return 115;
                    case 4:
                        return 90;
                    case 5:
                        return 70;
                    default:
                        break;
                }
                break;

            case Occupation.Janitor:
                switch (level)
                {
                    case 1:
                        return 160;
                    case 2:
                        return 140;
                    case 3:
                        return 115;
                    case 4:
                        return 90;
                    case 5:
                        return 60;
                    default:
                        break;
                }
                break;
        }
        return 0;
    // return 0 should never run
    }
}
