/*
 * Builds a pool of thirty random job candidates and lets the player hire them into the shared
 * GameManager employee list. GenerateEmployees fills generatedEmployees, SortEmployees orders it
 * by the dropdown's key and direction, and ListEmployees rebuilds one HireTabSquare tab per
 * candidate. Each tab calls back into ConfirmHire and OpenHireInfo. ConfirmHire attaches a
 * listener to the confirm button that runs HireEmployee and then DeclineHire, and DeclineHire
 * removes that listener again. hiredEmployeesToday records each hire so that a rebuilt list still
 * shows those candidates as hired.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Linq;

public class HireMenu : MonoBehaviour
{
    /// <summary>
    /// Prefab instantiated once per candidate; it must carry a HireTabSquare component, since
    /// ListEmployees reads that component from every instance.
    /// </summary>
    public GameObject employeeTabHire;
    /// <summary>
    /// Scroll content parent. Its children are destroyed and recreated on every ListEmployees call,
    /// and GenerateEmployees sets its height.
    /// </summary>
    public GameObject contentTab;
    /// <summary>
    /// confirmMenu is shown by ConfirmHire and hidden by DeclineHire; confirmPrompt is the part
    /// that slides into view.
    /// </summary>
    public GameObject confirmMenu;
    public GameObject confirmPrompt;
    public TMP_Dropdown dropdown;
    public TMP_Text confirmTitle;
    /// <summary>
    /// A new click listener is added to this button by each ConfirmHire, and all of its listeners
    /// are cleared by DeclineHire.
    /// </summary>
    public Button hireConfirm;
    public Button declineConfirm;
    /// <summary>
    /// Current candidate pool. GenerateEmployees replaces it as a whole, and SortEmployees reorders
    /// it in place.
    /// </summary>
    public List<Employee> generatedEmployees = new List<Employee>();
    /// <summary>
    /// Candidates hired from the pool. ListEmployees checks each candidate against this list with
    /// == to mark its tab as already hired.
    /// </summary>
    public List<Employee> hiredEmployeesToday = new List<Employee>();
    /// <summary>
    /// First and last names are drawn independently, so two candidates can end up with the same
    /// full name.
    /// </summary>
    string[] firstNames = { "Alex", "Ben", "Liam", "Eli", "Noah", "Owen", "Ryan", "Jack", "Luke", "Mia", "Emma", "Ava", "Lily", "Zoe", "John", "Darius", "Luca", "David", "Marcel", "Vlad", "4l3x" };
    string[] lastNames = { "Smith", "Jones", "Brown", "Davis", "Clark", "Lee", "King", "Hill", "Wood", "Adams", "Scott", "Cook", "Price", "Ward", "Gray", "Reed", "Moss", "Sims", "Bate", "Kirk" };
    /// <summary>
    /// Sort direction read by the comparer in SortEmployees; true puts the smaller key first.
    /// </summary>
    public bool ascending = true;
    /// <summary>
    /// Info panel objects filled by OpenHireInfo; the name, occupation, level and salary objects
    /// must each carry a TMP_Text.
    /// </summary>
    public GameObject HireInfoPanel;
    public GameObject HireInfoPrompt;
    public GameObject HireInfoName;
    public GameObject HireInfoOccupation;
    public GameObject HireInfoLevel;
    public GameObject HireInfoSalary;

    /// <summary>
    /// Creates a fresh pool and shows it sorted by occupation (key 0) in the current direction;
    /// SortEmployees also builds the tabs.
    /// </summary>
    void Start()
    {
        GenerateEmployees();
        SortEmployees(0);
    }
    /// <summary>
    /// Discards the old pool and creates exactly thirty candidates. It does not rebuild the tabs,
    /// so a caller has to run SortEmployees or ListEmployees afterwards to show them.
    /// </summary>
    public void GenerateEmployees()
    {
        generatedEmployees.Clear();
        for (int i = 0; i < 30; i++)
        {
            Employee gemployee = new Employee();

            gemployee.Name = firstNames[Random.Range(0, firstNames.Length)] + " " + lastNames[Random.Range(0, lastNames.Length)];

            // Occupation comes from the loop index, not from chance: indices 0–9 are Software,
            // 10–19 Hardware and 20–29 Janitor, ten of each.
            if (i < 10)
            {
                gemployee.occupation = Occupation.Software;
            }
            else if (i < 20)
            {
                gemployee.occupation = Occupation.Hardware;
            }
            else
            {
                gemployee.occupation = Occupation.Janitor;
            }


            // Unity's integer Random.Range excludes its upper bound, so the highest level depends
            // on the player's money: above 150000 it is 1–5, above 60000 it is 1–4, otherwise 1–3.
            // Money of exactly 150000 falls in the middle tier and can roll at most level 4.
            if (GameManager.gameInstance.money > 150000)
            {
                gemployee.level = Random.Range(1, 6);
            }
            else if (GameManager.gameInstance.money > 60000)
            {
                gemployee.level = Random.Range(1, 5);
            }
            else
            {
                gemployee.level = Random.Range(1, 4);
            }


            // Salary and day counters are rolled from ranges keyed on occupation and level. Each
            // upper bound is one past the maximum, so Random.Range(1500, 2001) yields 1500 to 2000
            // inclusive. Higher levels pay more and get a shorter daysTillLeave range.
            switch (gemployee.occupation)
            {
                case Occupation.Software:
                    switch (gemployee.level)
                    {
                        case 1:
                            gemployee.salary = Random.Range(1500, 2001);
                            gemployee.daysTillLeave = Random.Range(120, 201);
                            gemployee.daysTillUpgrade = Random.Range(180, 301);
                            break;
                        case 2:
                            gemployee.salary = Random.Range(2500, 3501);
                            gemployee.daysTillLeave = Random.Range(100, 181);
                            gemployee.daysTillUpgrade = Random.Range(180, 276);
                            break;
                        case 3:
                            gemployee.salary = Random.Range(4000, 5501);
                            gemployee.daysTillLeave = Random.Range(80, 151);
                            gemployee.daysTillUpgrade = Random.Range(180, 261);
                            break;
                        case 4:
                            gemployee.salary = Random.Range(6000, 9001);
                            gemployee.daysTillLeave = Random.Range(60, 121);
                            gemployee.daysTillUpgrade = Random.Range(180, 251);
                            break;
                        case 5:
                            gemployee.salary = Random.Range(10000, 16001);
                            gemployee.daysTillLeave = Random.Range(40, 101);
                            // Level 5 is the highest level this method can roll, so its upgrade
                            // counter is set to 0 rather than rolled.
                            gemployee.daysTillUpgrade = 0;
                            break;
                    }
                    // Software and hardware candidates get zero cleanliness points; only janitors
                    // receive points.
                    gemployee.cleanlinessPoints = 0;
                    break;
                case Occupation.Hardware:
                    switch (gemployee.level)
                    {
                        case 1:
                            gemployee.salary = Random.Range(1200, 1801);
                            gemployee.daysTillLeave = Random.Range(120, 201);
                            gemployee.daysTillUpgrade = Random.Range(180, 301);
                            break;
                        case 2:
                            gemployee.salary = Random.Range(2000, 3001);
                            gemployee.daysTillLeave = Random.Range(100, 181);
                            gemployee.daysTillUpgrade = Random.Range(160, 251);
                            break;
                        case 3:
                            gemployee.salary = Random.Range(3500, 5501);
                            gemployee.daysTillLeave = Random.Range(80, 151);
                            gemployee.daysTillUpgrade = Random.Range(140, 221);
                            break;
                        case 4:
                            gemployee.salary = Random.Range(5500, 7501);
                            gemployee.daysTillLeave = Random.Range(60, 121);
                            gemployee.daysTillUpgrade = Random.Range(180, 251);
                            break;
                        case 5:
                            gemployee.salary = Random.Range(8500, 12001);
                            gemployee.daysTillLeave = Random.Range(40, 101);
                            gemployee.daysTillUpgrade = 0;
                            break;
                    }
                    gemployee.cleanlinessPoints = 0;
                    break;
                case Occupation.Janitor:
                    // Janitors get 1, 2, 3 and 4 cleanliness points for levels 1–4, and 6 points
                    // for level 5.
                    switch (gemployee.level)
                    {
                        case 1:
                            gemployee.salary = Random.Range(600, 801);
                            gemployee.daysTillLeave = Random.Range(120, 201);
                            gemployee.daysTillUpgrade = Random.Range(180, 301);
                            gemployee.cleanlinessPoints = 1;
                            break;
                        case 2:
                            gemployee.salary = Random.Range(900, 1201);
                            gemployee.daysTillLeave = Random.Range(100, 181);
                            gemployee.daysTillUpgrade = Random.Range(160, 251);
                            gemployee.cleanlinessPoints = 2;
                            break;
                        case 3:
                            gemployee.salary = Random.Range(1200, 1801);
                            gemployee.daysTillLeave = Random.Range(80, 151);
                            gemployee.daysTillUpgrade = Random.Range(140, 221);
                            gemployee.cleanlinessPoints = 3;
                            break;
                        case 4:
                            gemployee.salary = Random.Range(1800, 2401);
                            gemployee.daysTillLeave = Random.Range(60, 121);
                            gemployee.daysTillUpgrade = Random.Range(180, 251);
                            gemployee.cleanlinessPoints = 4;
                            break;
                        case 5:
                            gemployee.salary = Random.Range(2500, 3501);
                            gemployee.daysTillLeave = Random.Range(40, 81);
                            gemployee.daysTillUpgrade = 0;
                            gemployee.cleanlinessPoints = 6;
                            break;
                    }
                    break;
            }
            generatedEmployees.Add(gemployee);
        }

        // The content height is set to a fixed value that does not depend on the pool's contents;
        // after this method the pool always holds thirty candidates.
        contentTab.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 5510);
    }

    /// <summary>
    /// Sorts the pool in place with a comparer chosen by sortem: 0 compares occupation by its enum
    /// order, 1 compares level and 2 compares salary. Any other value returns 0 for every pair,
    /// which leaves the order undefined. Negating the result reverses the order when ascending is
    /// false. List.Sort is not stable, so candidates with equal keys can swap places between calls.
    /// The tabs are rebuilt afterwards so the view matches the new order.
    /// </summary>
    public void SortEmployees(int sortem)
    {
        generatedEmployees.Sort((Employee em1, Employee em2) =>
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
    /// Handler for the direction toggle. It re-sorts with the dropdown's current selection, so the
    /// chosen key stays the same and only the direction flips.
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
    /// Rebuilds every tab from scratch. Unity's Destroy takes effect at the end of the frame, so
    /// the old tabs are still children while the new ones are added.
    /// </summary>
    public void ListEmployees()
    {
        foreach (RectTransform child in contentTab.GetComponent<RectTransform>())
        {
            Destroy(child.gameObject);
        }

        foreach (Employee employee in generatedEmployees)
        {
            // Each tab gets a reference back to this menu so that its buttons can call ConfirmHire
            // and OpenHireInfo.
            GameObject jobTab = Instantiate(employeeTabHire, contentTab.GetComponent<RectTransform>());

            jobTab.GetComponent<HireTabSquare>().title.text = employee.Name;
            jobTab.GetComponent<HireTabSquare>().occupation.text = employee.occupation.ToString();
            jobTab.GetComponent<HireTabSquare>().salary.text = FormatMoneyStringHire(employee.salary);
            jobTab.GetComponent<HireTabSquare>().level.text = "Level - " + employee.level.ToString();
            jobTab.GetComponent<HireTabSquare>().employee = employee;
            jobTab.GetComponent<HireTabSquare>().hireMenu = this;

            // Tabs are recreated on every sort, so the hired state cannot live on the tab. It is
            // reapplied here by matching the candidate against hiredEmployeesToday, using the same
            // greyed "Hired" look that HireEmployee sets.
            foreach (Employee emp in hiredEmployeesToday)
            {
                if (emp == employee)
                {
                    jobTab.GetComponent<HireTabSquare>().hire.interactable = false;
                    jobTab.GetComponent<HireTabSquare>().hire.GetComponent<EventTrigger>().enabled = false;
                    jobTab.GetComponent<HireTabSquare>().hire.GetComponentInChildren<TMP_Text>().text = "Hired";
                    jobTab.GetComponent<HireTabSquare>().hire.GetComponentInChildren<TMP_Text>().color = new Color(0.5f, 0.5f, 0.5f, 1);
                }
            }

            // The occupation label gets one colour per occupation. The level label gets a shade of
            // that hue whose other colour components fall as the level rises, so level 5 shows the
            // deepest shade. A level outside 1–5 keeps the prefab's colour.
            switch (employee.occupation)
            {
                case Occupation.Software:
                    jobTab.GetComponent<HireTabSquare>().occupation.color = new Color(0.6f, 0.2f, 1);
                    switch (employee.level)
                    {
                        case 1:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0.855f, 0.702f, 1);
                            break;
                        case 2:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0.722f, 0.4f, 1);
                            break;
                        case 3:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0.608f, 0.2f, 1);
                            break;
                        case 4:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0.541f, 0f, 1);
                            break;
                        case 5:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0.5f, 0f, 1);
                            break;

                    }
                    break;
                case Occupation.Hardware:
                    jobTab.GetComponent<HireTabSquare>().occupation.color = new Color(0.36f, 1f, 0);
                    switch (employee.level)
                    {
                        case 1:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0.851f, 1f, 0.702f);
                            break;
                        case 2:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0.702f, 1f, 0.4f);
                            break;
                        case 3:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0.608f, 1f, 0.2f);
                            break;
                        case 4:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0.549f, 1f, 0);
                            break;
                        case 5:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0.42f, 1f, 0);
                            break;
                    }
                    break;
                case Occupation.Janitor:
                    jobTab.GetComponent<HireTabSquare>().occupation.color = new Color(0, 0.6323466f, 1);
                    switch (employee.level)
                    {
                        case 1:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0.702f, 0.773f, 1);
                            break;
                        case 2:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0.549f, 0.62f, 1);
                            break;
                        case 3:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0.416f, 0.49f, 1);
                            break;
                        case 4:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0.267f, 0.4f, 1);
                            break;
                        case 5:
                            jobTab.GetComponent<HireTabSquare>().level.color = new Color(0, 0.322f, 1);
                            break;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Hires only while the GameManager's employee count is below the current workspace's
    /// employeeCapacity. With 5 employees and a capacity of 5, nothing changes and the tab's button
    /// stays active. On success the button is disabled and greyed, and the candidate is added to
    /// both hiredEmployeesToday and the shared employee list. Clean points are then recomputed,
    /// because the new hire may be a janitor who brings cleanliness points.
    /// </summary>
    public void HireEmployee(HireTabSquare tab)
    {
        if (GameManager.gameInstance.Employees.Count < GameManager.gameInstance.WorkSpaces[GameManager.gameInstance.currentSpaceIndex].employeeCapacity)
        {
            tab.hire.interactable = false;
            tab.hire.GetComponent<EventTrigger>().enabled = false;
            tab.hire.GetComponentInChildren<TMP_Text>().text = "Hired";
            tab.hire.GetComponentInChildren<TMP_Text>().color = new Color(0.5f, 0.5f, 0.5f, 1);
            hiredEmployeesToday.Add(tab.employee);
            GameManager.gameInstance.Employees.Add(tab.employee);
            GameManager.gameInstance.CalculateCleanPoints();
        }
    }

    /// <summary>
    /// Binds the confirm button to this one tab through a new listener, then shows the prompt. The
    /// listener ends by calling DeclineHire, which clears all listeners. That clearing has to
    /// happen before the next ConfirmHire; otherwise a single click would run HireEmployee for
    /// every tab bound so far.
    /// </summary>
    public void ConfirmHire(HireTabSquare tab)
    {
        hireConfirm.onClick.AddListener(delegate ()
        {
            HireEmployee(tab);
            DeclineHire();
            AudioManager.audioInstance.PlayButtonSound();
        });

        // The prompt is first placed at y -400, so that each time it opens the tween below slides
        // it up to 175 over half a second.
        confirmPrompt.GetComponent<RectTransform>().localPosition = new Vector3(0, -400f, 0);
        confirmMenu.SetActive(true);
        confirmTitle.text = "Are you sure you want to hire " + tab.employee.Name + " ?";
        LeanTween.moveY(confirmPrompt.GetComponent<RectTransform>(), 175f, 0.5f).setEaseOutExpo();
    }
    /// <summary>
    /// Hides the prompt and clears every listener on the confirm button, including the one
    /// ConfirmHire added. The confirm listener calls this after hiring.
    /// </summary>
    public void DeclineHire()
    {
        hireConfirm.onClick.RemoveAllListeners();
        confirmMenu.SetActive(false);
    }

    /// <summary>
    /// Fades the info panel in from alpha 0 over 0.2 s and slides the prompt from y -740 to 0 over
    /// 0.75 s, then fills in the candidate's details.
    /// </summary>
    public void OpenHireInfo(HireTabSquare tab)
    {
        HireInfoPanel.SetActive(true);

        HireInfoPanel.GetComponent<CanvasGroup>().alpha = 0f;
        LeanTween.alphaCanvas(HireInfoPanel.GetComponent<CanvasGroup>(), 1, 0.2f).setEaseOutExpo();

        HireInfoPrompt.GetComponent<RectTransform>().localPosition = new Vector3(0, -740f, 0);
        LeanTween.moveY(HireInfoPrompt.GetComponent<RectTransform>(), 0, 0.75f).setEaseOutExpo();

        HireInfoName.GetComponent<TMP_Text>().text = tab.employee.Name;

        // ColorUtility.ToHtmlStringRGB returns six hex digits without a leading '#', so the '#' is
        // added here. The TextMeshPro color tags reuse the tab's label colours so that the info
        // text matches the tab. The salary line shows the raw number, not the K/M/B form used on
        // the tab.
        HireInfoOccupation.GetComponent<TMP_Text>().text = "Occupation : <color=#" + ColorUtility.ToHtmlStringRGB(tab.occupation.color) + ">" + tab.employee.occupation.ToString() + "</color>";
        HireInfoLevel.GetComponent<TMP_Text>().text = "Level of experience : <color=#" + ColorUtility.ToHtmlStringRGB(tab.level.color) + ">" + tab.employee.level.ToString() + "</color>";
        HireInfoSalary.GetComponent<TMP_Text>().text = "Expected salary : <color=#" + ColorUtility.ToHtmlStringRGB(tab.salary.color) + ">" + tab.employee.salary.ToString() + "</color>";
    }

    public void CloseHireInfo()
    {
        HireInfoPanel.SetActive(false);
    }

    /// <summary>
    /// Shortens a value to whole units plus two truncated decimals with a K, M or B suffix. For
    /// 12345: 12345 / 1000 = 12 and (12345 / 10) % 100 = 34, giving "12.34 K". Digits are cut, not
    /// rounded, so 1999 gives "1.99 K". Values below 1000, including negative ones, are returned
    /// unchanged.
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
