/*
 * Shows the player's hired employees from the GameManager list in pages of thirty tabs, with
 * sorting by occupation, level or salary and with page navigation. OnEnable works out the page
 * count, resets to page 1 and sorts. SortEmployees reorders the shared GameManager list itself, so
 * the new order stays in place for any other code that reads it. ListEmployees then takes the
 * current page out of that list and rebuilds the tabs. The title shows the head count against the
 * current workspace's capacity.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ManageEmployeesMenu : MonoBehaviour
{
    public GameObject employeeTabHire;
    public GameObject contentTab;
    public TMP_Dropdown dropdown;
    public TMP_Text employeeTitleText;
    public TMP_Text pageInputPlaceholderText;
    public TMP_InputField pageInputText;
    public List<Employee> hiredEmployees = new List<Employee>();
    public bool ascending = true;
    public int currentPage;
    /// <summary>
    /// Never below 1, so an empty roster still shows "Page 1/1"; it is recomputed only in OnEnable.
    /// </summary>
    public int maxPages = 1;

    private void OnEnable()
    {
        // Each page holds thirty employees. 61 employees give CeilToInt(2.03) = 3 pages; zero
        // employees give 0, which is raised to 1 below.
        maxPages = Mathf.CeilToInt(GameManager.gameInstance.Employees.Count / 30f);
        if(maxPages == 0)
        {
            maxPages = 1;
        }
        currentPage = 1;
        dropdown.value = 0;
        SortEmployees(0);
        UpdateTitleText();
    }


    /// <summary>
    /// Shows, for example, "Employees(12/20)" for 12 employees and a capacity of 20, and "Page 2/3"
    /// as the page field's placeholder.
    /// </summary>
    public void UpdateTitleText()
    {
        employeeTitleText.text = "Employees(" + GameManager.gameInstance.Employees.Count.ToString() + "/" + GameManager.gameInstance.WorkSpaces[GameManager.gameInstance.currentSpaceIndex].employeeCapacity.ToString() + ")";
        pageInputPlaceholderText.text = "Page " + currentPage.ToString() + "/" + maxPages.ToString();
    }

    /// <summary>
    /// Uses the same keys as the hire menu: 0 occupation, 1 level, 2 salary, and 0 for every pair
    /// otherwise. Here the sort works on the GameManager's list in place. List.Sort is not stable,
    /// so employees with equal keys can swap places.
    /// </summary>
    public void SortEmployees(int sortem)
    {
        GameManager.gameInstance.Employees.Sort((Employee em1, Employee em2) =>
        {
            switch (sortem)
            {
                case 0:
                    if (ascending)
                    {
                        return em1.occupation.CompareTo(em2.occupation);
                    }
                    else
                    {
                        return -em1.occupation.CompareTo(em2.occupation);
                    }
                case 1:
                    if (ascending)
                    {
                        return em1.level.CompareTo(em2.level);
                    }
                    else
                    {
                        return -em1.level.CompareTo(em2.level);
                    }
                case 2:
                    if (ascending)
                    {
                        return em1.salary.CompareTo(em2.salary);
                    }
                    else
                    {
                        return -em1.salary.CompareTo(em2.salary);
                    }
                default:
                    return 0;
            }
        });

        ListEmployees();
    }
    /// <summary>
    /// Handler for the direction toggle. It re-sorts with the dropdown's current key, so only the
    /// direction changes.
    /// </summary>
    public void AscendingList(bool check)
    {
        if (check)
        {
            ascending = true;
        }
        else
        {
            ascending = false;
        }

        SortEmployees(dropdown.value);
    }

    /// <summary>
    /// Accepts only whole numbers from 1 to maxPages. With 3 pages, "2" moves to page 2, while "0",
    /// "4" or "abc" leave the page unchanged. The input is cleared in every case, so the
    /// placeholder page text shows again.
    /// </summary>
    public void GoToPage(string pageToGo)
    {
        int integerToGo;
        if (int.TryParse(pageToGo, out integerToGo))
        {
            if(integerToGo >= 1 && integerToGo <= maxPages)
            {
                currentPage = integerToGo;
                ListEmployees();
            }
            pageInputText.text = "";
        }
        else
        {
            pageInputText.text = "";
        }
    }

    /// <summary>
    /// Moves forward only when a later page exists. On the last page it just pins currentPage to
    /// maxPages and does not rebuild the tabs.
    /// </summary>
    public void NextPage()
    {
        if(currentPage < maxPages)
        {
            currentPage++;
            ListEmployees();
        }
        else
        {
            currentPage = maxPages;
        }
    }
    /// <summary>
    /// Moves back only when currentPage is above 1. Otherwise it pins currentPage to 1 and does not
    /// rebuild the tabs.
    /// </summary>
    public void PrevPage()
    {
        if (currentPage > 1)
        {
            currentPage--;
            ListEmployees();
        }
        else
        {
            currentPage = 1;
        }
    }

    /// <summary>
    /// Refreshes the title first, so the page placeholder matches the page about to be shown, then
    /// replaces all tabs with those of the current page.
    /// </summary>
    public void ListEmployees()
    {
        UpdateTitleText();
        foreach (RectTransform child in contentTab.GetComponent<RectTransform>())
        {
            Destroy(child.gameObject);
        }

        List<Employee> tempEmployeeList = new List<Employee>();

        if (GameManager.gameInstance.Employees.Count > 0)
        {
            if (currentPage == maxPages)
            {
                // Page p covers indices from 30 × (p − 1) up to, but not including, min(30 × p,
                // count). With 61 employees, page 3 takes index 60 only; the Min keeps the last,
                // partly filled page inside the list.
                for (int i = 30 * (currentPage - 1); i < Mathf.Min(30 * currentPage, GameManager.gameInstance.Employees.Count); i++ )
                {
                    tempEmployeeList.Add(GameManager.gameInstance.Employees[i]);
                }
            }
            else
            {
                for (int i = (30 * (currentPage - 1)); i < Mathf.Min(30 * currentPage, GameManager.gameInstance.Employees.Count); i++)
                {
                    tempEmployeeList.Add(GameManager.gameInstance.Employees[i]);
                }
            }
        }

        if (tempEmployeeList.Count > 1)
        {

            // The height grows by 350 for every two tabs, plus 100. 30 tabs give 350 × 15 + 100 =
            // 5350, and 3 tabs give 350 × 2 + 100 = 800.
            contentTab.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (350 * Mathf.Ceil(tempEmployeeList.Count / 2f)) + 100f);
        }
        else
        {

            // Zero or one tab gets a fixed height.
            contentTab.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 380f);
        }

        foreach (Employee employee in tempEmployeeList)
        {
            // Tabs here use a ManageTabSquare, which this method fills with the employee's data
            // but gives no reference to the menu.
            GameObject jobTab = Instantiate(employeeTabHire, contentTab.GetComponent<RectTransform>());

            jobTab.GetComponent<ManageTabSquare>().title.text = employee.Name;
            jobTab.GetComponent<ManageTabSquare>().occupation.text = employee.occupation.ToString();
            jobTab.GetComponent<ManageTabSquare>().salary.text = FormatMoneyStringHire(employee.salary);
            jobTab.GetComponent<ManageTabSquare>().level.text = "Level - " + employee.level.ToString();
            jobTab.GetComponent<ManageTabSquare>().employee = employee;

            // The colours match those in HireMenu.ListEmployees, so an employee keeps the same
            // colours after being hired.
            switch (employee.occupation)
            {
                case Occupation.Software:
                    jobTab.GetComponent<ManageTabSquare>().occupation.color = new Color(0.6f, 0.2f, 1);
                    switch (employee.level)
                    {
                        case 1:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0.855f, 0.702f, 1);
                            break;
                        case 2:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0.722f, 0.4f, 1);
                            break;
                        case 3:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0.608f, 0.2f, 1);
                            break;
                        case 4:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0.541f, 0f, 1);
                            break;
                        case 5:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0.5f, 0f, 1);
                            break;

                    }
                    break;
                case Occupation.Hardware:
                    jobTab.GetComponent<ManageTabSquare>().occupation.color = new Color(0.36f, 1f, 0);
                    switch (employee.level)
                    {
                        case 1:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0.851f, 1f, 0.702f);
                            break;
                        case 2:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0.702f, 1f, 0.4f);
                            break;
                        case 3:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0.608f, 1f, 0.2f);
                            break;
                        case 4:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0.549f, 1f, 0);
                            break;
                        case 5:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0.42f, 1f, 0);
                            break;

                    }
                    break;
                case Occupation.Janitor:
                    jobTab.GetComponent<ManageTabSquare>().occupation.color = new Color(0, 0.6323466f, 1);
                    switch (employee.level)
                    {
                        case 1:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0.702f, 0.773f, 1);
                            break;
                        case 2:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0.549f, 0.62f, 1);
                            break;
                        case 3:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0.416f, 0.49f, 1);
                            break;
                        case 4:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0.267f, 0.4f, 1);
                            break;
                        case 5:
                            jobTab.GetComponent<ManageTabSquare>().level.color = new Color(0, 0.322f, 1);
                            break;

                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Same format as in the hire menu. For 2500000: 2500000 / 1000000 = 2 and (2500000 / 10000) %
    /// 100 = 50, giving "2.50 M".
    /// </summary>
    public string FormatMoneyStringHire(int money)
    {
        if (money >= 1000000000)
        {
            return (money / 1000000000).ToString() + "." + ((money / 10000000) % 100).ToString("d2") + " B";
        }
        else if (money >= 1000000)
        {
            return (money / 1000000).ToString() + "." + ((money / 10000) % 100).ToString("d2") + " M";
        }
        else if (money >= 1000)
        {
            return (money / 1000).ToString() + "." + ((money / 10) % 100).ToString("d2") + " K";
        }
        return money.ToString();
    }
}
