/*
 * Drives staff play through the Play harness on a new company: ending days into the Events scene,
 * hiring from the generated candidate list, and paging, sorting, raising and firing in the staff
 * list. Each test clicks, types and waits by element name, then checks the printed UI from Show
 * along with the employee list and money on play.Game. Money assertions start from the 10000 a new
 * company holds.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Events, hiring and managing the staff.
public class StaffTests : System.IDisposable
{
    readonly Play play = new Play();

    /// <summary>
    /// Every test starts inside a newly created company.
    /// </summary>
    public StaffTests() { play.NewCompany(); }

    public void Dispose() { play.Dispose(); }

    static Employee Janitor(string name, int level, int salary, int daysTillLeave = 100, int daysTillUpgrade = 100)
    {
        // Cleanliness points equal the level, so a level 1 janitor brings 1 point.
        return new Employee { Name = name, occupation = Occupation.Janitor, level = level, salary = salary, daysTillLeave = daysTillLeave, daysTillUpgrade = daysTillUpgrade, cleanlinessPoints = level };
    }

    [Fact]
    public void EventsShowQuitsUpgradesBillsAndRevenueThenReturn()
    {
        play.Game.Employees.Add(Janitor("Cy Fox", 1, 700, daysTillLeave: 1));
        // With daySincePaycheck at 2 no bills are charged, so only the quit page shows and money
        // stays at 10000.
        play.Game.daySincePaycheck = 2;
        play.Do("click End Day", "wait 1.2");
        Assert.Contains("Cy Fox", play.Show("Quit"));
        Assert.Equal(10000, play.Game.money);
        play.Do("click Quit/Next", "wait 2");
        Assert.Contains("scene: Game", play.Show());

        Employee quitter = Janitor("Ava Cook", 1, 700, daysTillLeave: 1);
        Employee riser = Janitor("Ben Lee", 2, 1000, daysTillUpgrade: 1);
        play.Game.Employees.AddRange(new[] { quitter, riser });
        // At 6 this end of day charges bills: 10000 minus salaries of 700 and 1000, rent of 500
        // and electricity of 100 leaves 7700, already taken when the Events scene opens. The
        // quitter's salary is still paid.
        play.Game.daySincePaycheck = 6;
        play.Do("click End Day", "wait 1.2");
        Assert.Contains("scene: Events", play.Show());
        Assert.Equal(10000 - 700 - 1000 - 500 - 100, play.Game.money);
        Assert.Contains("Ava Cook", play.Show("Quit"));
        play.Do("click Quit/Next");
        Assert.Contains("Ben Lee", play.Show("Upgrade"));
        // The page shows the old level 2 while riser.level already reads 3, so the upgrade is
        // applied before its page is shown.
        Assert.Contains(">2 -> <", play.Show("Upgrade"));
        Assert.Equal(3, riser.level);
        play.Do("click Upgrade/Next", "wait 3.5");
        string bills = play.Show("Bills");
        // 1.70 K is the 1700 in salaries and 2.30 K the 2300 total bill, both in the K money
        // format.
        foreach (string line in new[] { "Total Salaries - 1.70 K", "Total Rent - 500", "Total Electricity Cost - 100", "Total Bills - 2.30 K", "Final Balance - 7.70 K" })
            Assert.Contains(line, bills);
        play.Do("click Bills/Next", "wait 4.5");
        string revenue = play.Show("Revenue");
        // With only janitors there is no employee revenue, and the page shows an imbalance
        // multiplier of 0.
        foreach (string line in new[] { "Total Employee Revenue - 0", "Cleanliness Multiplier - 1", "Imbalance Multiplier - 0", "Total Revenue - 0", "Final Balance - 7.70 K" })
            Assert.Contains(line, revenue);
        play.Do("click Revenue/Next", "wait 1");
        Assert.Contains("scene: Game", play.Show());
        // Both quitters are gone and only the upgraded janitor remains, with the paycheck counter
        // back at 0.
        Assert.Equal(new[] { riser }, play.Game.Employees);
        Assert.Equal(0, play.Game.daySincePaycheck);
    }

    [Fact]
    public void HireListsThirtySortedCandidatesAndHiresUpToCapacity()
    {
        play.Do("click ManageTab");
        HireMenu hire = play.Get<HireMenu>("Hiring");
        // The hiring list builds 30 candidates of level 1 to 3, first ordered by occupation
        // ascending.
        Assert.Equal(30, hire.generatedEmployees.Count);
        Assert.All(hire.generatedEmployees, e => Assert.InRange(e.level, 1, 3));
        Assert.Equal(hire.generatedEmployees.Select(e => e.occupation).OrderBy(o => o), hire.generatedEmployees.Select(e => e.occupation));
        // Sort option 2 with Ascending off orders candidates by salary from highest to lowest, so
        // the first one is the top earner.
        play.Do("set Hiring/Sort 2", "set Hiring/Ascending off");
        Assert.Equal(hire.generatedEmployees.Select(e => e.salary).OrderByDescending(s => s), hire.generatedEmployees.Select(e => e.salary));
        Employee top = hire.generatedEmployees[0];
        Assert.Equal(30, play.Show("Content").Split('\n').Count(l => l.Contains("/title:")));
        Assert.Contains($"salary: \"{hire.FormatMoneyStringHire(top.salary)}\"", play.Show("Candidate(Clone)#1"));

        play.Do("click Candidate(Clone)/Info");
        Assert.Contains($"Expected salary : <color=#FFFFFF>{top.salary}</color>", play.Show("HireInfo"));
        play.Do("click HireInfo/Prompt/Close", "click Candidate(Clone)/Hire");
        Assert.Contains($"Are you sure you want to hire {top.Name} ?", play.Show("HireConfirm"));
        play.Do("click HireConfirm/Prompt/No");
        Assert.Empty(play.Game.Employees);
        // Hiring the first five candidates one after another fills only four places, matching the
        // "/4" the staff title shows, so the fifth keeps its enabled Hire button.
        for (int i = 1; i <= 5; i++)
            play.Do($"click Candidate(Clone)/Hire#{i}", "click HireConfirm/Prompt/Yes");
        Assert.Equal(hire.generatedEmployees.Take(4), play.Game.Employees);
        string list = play.Show("Content");
        Assert.Equal(4, list.Split('\n').Count(l => l.Contains("[button, disabled] \"Hired\"")));
        Assert.Contains("Candidate(Clone)/Hire: [button] \"Hire\"", list);
    }

    [Fact]
    public void StaffListPagesSortsRaisesAndFires()
    {
        for (int i = 0; i < 63; i++)
            play.Game.Employees.Add(Janitor("Worker " + i, 1, 600 + i));
        Employee loyal = Janitor("Lea Loyal", 1, 2000, daysTillLeave: 300);
        Employee leaving = Janitor("Max Soon", 1, 1800, daysTillLeave: 20);
        play.Game.Employees.AddRange(new[] { loyal, leaving });
        play.Do("click ManageTab", "click StaffTab");
        string staff = play.Show("Staff");
        // All 65 employees are listed against a capacity of 4; at 30 per page they fill 3 pages.
        Assert.Contains("Title: \"Employees(65/4)\"", staff);
        Assert.Contains("(placeholder \"Page 1/3\")", staff);
        Assert.Equal(30, staff.Split('\n').Count(l => l.Contains("/title:")));
        // The third Next from page 1 stays on page 3, which holds the last 5 of 65.
        play.Do("click Staff/Next", "click Staff/Next", "click Staff/Next");
        Assert.Equal(5, play.Show("Staff").Split('\n').Count(l => l.Contains("/title:")));
        // Typing a non-number or a page past the last one leaves currentPage at 2.
        play.Do("click Staff/Previous", "type Staff/Page x", "type Staff/Page 9");
        Assert.Equal(2, play.Get<ManageEmployeesMenu>("Staff").currentPage);
        play.Do("type Staff/Page 1", "set Staff/Sort 2", "set Staff/Ascending off");
        // Sorted by salary from high to low, the 2000 earner heads the list and the 1800 earner
        // comes second.
        Assert.Contains("title: \"Lea Loyal\"", play.Show("Employee(Clone)#1"));

        play.Do("click Open#1");
        // For the worker with 300 days till leaving, the Raise button is disabled and struck
        // through; the second worker, at 20 days, can take a raise.
        Assert.Contains("Raise: [button, disabled] \"Raise\" {Strikethrough}", play.Show("ManageInfo"));
        play.Do("click Panel/Close", "click Open#2", "click Raise");
        // The offered raise of 270 is 15% of 1800; accepting it gives a salary of 2070 and adds 48
        // days till leaving.
        Assert.Contains("raise their salary by <color=#10C000>270</color>", play.Show("RaisePanel"));
        play.Do("click RaisePanel/Yes");
        Assert.Equal((2070, 20 + 48), (leaving.salary, leaving.daysTillLeave));

        play.Do("click Fire");
        // Firing costs 6210, three times the new 2070 salary, and is taken from money.
        Assert.Contains("Yes: [button] \"Yes (-6210)\"", play.Show("FirePanel"));
        play.Do("click FirePanel/Yes");
        Assert.Equal(10000 - 6210, play.Game.money);
        Assert.DoesNotContain(leaving, play.Game.Employees);
        Assert.Contains("Employees(64/4)", play.Show("Staff"));

        play.Game.money = 100;
        // With 100 in money, firing the top earner is refused: the worker stays and money is
        // unchanged.
        play.Do("click Open#1", "click Fire", "click FirePanel/Yes");
        Assert.Contains(loyal, play.Game.Employees);
        Assert.Equal(100, play.Game.money);

        // Fires that leave the first of two pages short list the rest.
        play.Game.money = 100000;
        // Keeping 31 employees and switching tabs rebuilds the list as 30 on page 1 and one on
        // page 2 before the two fires.
        play.Game.Employees.RemoveRange(31, play.Game.Employees.Count - 31);
        play.Do("click HireTab", "click StaffTab", "click Open#1", "click Fire", "click FirePanel/Yes", "click Open#1", "click Fire", "click FirePanel/Yes");
        Assert.Equal(29, play.Show("Staff").Split('\n').Count(l => l.Contains("/title:")));
    }
}
