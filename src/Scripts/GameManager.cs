/*
 * Holds one persistent copy of the game state (money, calendar, staff, workspace, bank deposit,
 * crypto coins and stock companies) and the rules that move it forward. AddDay is the daily tick.
 * It bumps the counters, moves coin and stock prices, steps the bank deposit while tracking is on,
 * counts down every employee's timers, then advances the date. The quit and upgrade queries read
 * the timers that AddDay decrements. Revenue, cleanliness and multipliers are recomputed from the
 * Employees list on each call, and CalculateTotalRevenue refreshes cleanPoints before it uses it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance to wake and cleared only by UnsetGameManager.
    /// </summary>
    public static GameManager gameInstance { get; private set; }

    /// <summary>
    /// AddMoney and RemoveMoney do not clamp this, so it can go negative.
    /// </summary>
    public long money = 10000;
    public string companyName;
    /// <summary>
    /// Advanced only by the calendar switch in AddDay; month is expected to be 1 to 12.
    /// </summary>
    public int day = 8, month = 2, year = 2008;
    public int workSessionsCompleted;
    /// <summary>
    /// AddDay increments both every day; nothing in this class resets them.
    /// </summary>
    public int daySinceSave, daySincePaycheck;
    /// <summary>
    /// Index into WorkSpaces used by GetRent and GetElectricityCost, so it must stay within the
    /// array bounds.
    /// </summary>
    public int currentSpaceIndex;
    public WorkSpaceSO[] WorkSpaces;
    public List<Employee> Employees = new List<Employee>();
    /// <summary>
    /// Sum of janitors' cleanlinessPoints, rebuilt by CalculateCleanPoints; GetCleanMultiplier
    /// reads it as stored, so it is stale until recalculated.
    /// </summary>
    public int cleanPoints;


    /// <summary>
    /// Bank deposit stepped every 14 tracked days; latestChangeBank holds the last multiplier
    /// applied and is set to 0 when tracking stops.
    /// </summary>
    public int moneyDeposited;
    public int daysSinceLastChange;
    public float latestChangeBank;
    public bool trackDaysBank;

    public CryptoCoin[] coins;
    public StockCompany[] companies;

    /// <summary>
    /// Keeps the first instance and lets it survive scene loads; any later instance destroys its
    /// whole GameObject, not just this component.
    /// </summary>
    private void Awake()
    {
        if (gameInstance != null && gameInstance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            gameInstance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    /// <summary>
    /// Once cleared, the next GameManager to run Awake becomes the instance instead of destroying
    /// itself.
    /// </summary>
    public void UnsetGameManager()
    {
        gameInstance = null;
    }

    /// <summary>
    /// An employee counts as quitting once daysTillLeave reaches zero or below; the list is new, so
    /// removing from it leaves Employees untouched.
    /// </summary>
    public List<Employee> GetQuitEmployees()
    {
        List<Employee> quitEmployees = new List<Employee>();
        foreach (Employee employee in Employees)
            if (employee.daysTillLeave <= 0)
                quitEmployees.Add(employee);
        return quitEmployees;
    }

    /// <summary>
    /// Leaves out quitting employees and anyone above level 4, matching the cap in UpgradeEmployee.
    /// </summary>
    public List<Employee> GetUpgradeEmployees()
    {
        List<Employee> upgradeEmployees = new List<Employee>();
        foreach (Employee employee in Employees)
            if (employee.daysTillLeave > 0 && employee.daysTillUpgrade <= 0 && employee.level <= 4)
                upgradeEmployees.Add(employee);
        return upgradeEmployees;
    }   

    public Color GetOccupationColor(Occupation occupation)
    {
        switch (occupation)
        {
            case Occupation.Software:
                return new Color(0.6f, 0.2f, 1);
            case Occupation.Hardware:
                return new Color(0.36f, 1, 0);
            case Occupation.Janitor:
                return new Color(0, 0.6323466f, 1);
            default:
                return new Color(1, 1, 1);
        }
    }

    /// <summary>
    /// Within each occupation the colour moves from pale at level 1 to saturated at level 5; any
    /// other occupation or level gives white.
    /// </summary>
    public Color GetLevelColor(Occupation occupation, int level)
    {
        switch (occupation)
        {
            case Occupation.Software:
                switch (level)
                {
                    case 1:
                        return new Color(0.855f,0.702f,1);
                    case 2:
                        return new Color(0.722f, 0.4f, 1);
                    case 3:
                        return new Color(0.608f, 0.2f, 1);
                    case 4:
                        return new Color(0.541f, 0f, 1);
                    case 5:
                        return new Color(0.5f, 0f, 1);
                    default:
                        return new Color(1, 1, 1);
                }
            case Occupation.Hardware:
                switch (level)
                {
                    case 1:
                        return new Color(0.851f, 1f, 0.702f);
                    case 2:
                        return new Color(0.702f, 1f, 0.4f);
                    case 3:
                        return new Color(0.608f, 1f, 0.2f);
                    case 4:
                        return new Color(0.549f, 1f, 0f);
                    case 5:
                        return new Color(0.42f, 1f, 0f);
                    default:
                        return new Color(1, 1, 1);
                }
            case Occupation.Janitor:
                switch (level)
                {
                    case 1:
                        return new Color(0.702f, 0.773f, 1);
                    case 2:
                        return new Color(0.549f, 0.62f, 1);
                    case 3:
                        return new Color(0.416f, 0.49f, 1);
                    case 4:
                        return new Color(0.267f, 0.4f, 1);
                    case 5:
                        return new Color(0, 0.322f, 1f);
                    default:
                        return new Color(1, 1, 1);
                }
        }

        return new Color(1, 1, 1);
    }

    /// <summary>
    /// Random.Range with ints excludes its maximum, so software level 1 waits 180 to 300 days.
    /// Level 5 and any unlisted level give 0, and GetUpgradeEmployees never lists level 5 anyway.
    /// </summary>
    public  int GetDaysTillUpgrade(Occupation occupation, int level)
    {
        switch (occupation)
        {
            case Occupation.Software:
                switch (level)
                {
                    case 1:
                        return UnityEngine.Random.Range(180, 301);
                    case 2:
                        return UnityEngine.Random.Range(180, 276);
                    case 3:
                        return UnityEngine.Random.Range(180, 261);
                    case 4:
                        return UnityEngine.Random.Range(180, 251);
                    case 5:
                        return 0;
                }
                break;
            case Occupation.Hardware:
                switch (level)
                {
                    case 1:
                        return UnityEngine.Random.Range(180, 301);
                    case 2:
                        return UnityEngine.Random.Range(160, 251);
                    case 3:
                        return UnityEngine.Random.Range(140, 221);
                    case 4:
                        return UnityEngine.Random.Range(180, 251);
                    case 5:
                        return 0;
                }
                break;
            case Occupation.Janitor:
                switch (level)
                {
                    case 1:
                        return UnityEngine.Random.Range(180, 301);
                    case 2:
                        return UnityEngine.Random.Range(160, 251);
                    case 3:
                        return UnityEngine.Random.Range(140, 221);
                    case 4:
                        return UnityEngine.Random.Range(180, 251);
                    case 5:
                        return 0;
                }
                break;
            default:
                return 0;
        }
        return 0;
    }

    public void CalculateCleanPoints()
    {
        // Reset first so repeated calls do not accumulate.
        cleanPoints = 0;

        foreach (Employee employee in Employees)
            if (employee.occupation == Occupation.Janitor)
                cleanPoints += employee.cleanlinessPoints;
     }

    /// <summary>
    /// Each call draws fresh random amounts per employee, so two calls give different totals;
    /// janitors add 0 through the default case.
    /// </summary>
    public int CalculateRevenue()
    {
        int revenue = 0;

        foreach (Employee employee in Employees)
            revenue += GetEmployeeRevenue(employee.occupation, employee.level);

        return revenue;
    }
    /// <summary>
    /// The revenue argument is used only when section is not 0, 1 or 2. The random normal revenue
    /// is drawn on every call even when it is not returned. cleanPoints is refreshed here before
    /// the clean multiplier reads it.
    /// </summary>
    public float CalculateTotalRevenue(int section, int revenue) //[0 revenue multipliers - 1 normal revenue - 2 cleanscore multipliers - 3 everything]
    {
        int cleanPointsReq = 0, hardwareDivs = 0, softwareDivs = 0;
        int normalRevenue = CalculateRevenue();
        CalculateCleanPoints();

        foreach (Employee emp in Employees)
        {
            if (emp.occupation == Occupation.Hardware)
                hardwareDivs++;
            if (emp.occupation == Occupation.Software)
                softwareDivs++;
        }

        // Each hardware or software employee requires 2 clean points; janitors require none.
        cleanPointsReq = hardwareDivs * 2 + softwareDivs * 2;

        float revenueMultipliers = 0;
        // The balance multiplier is 1 minus the hardware/software gap over the larger count,
        // floored at 0.05. With 3 software and 1 hardware it is 1 - 2/3 ≈ 0.33, with 2 and 2 it is
        // 1, and with only one kind it drops to 0.05. With neither kind it stays 0.
        if (hardwareDivs > 0 || softwareDivs > 0)
            revenueMultipliers = Mathf.Max(0.05f, 1 - Mathf.Abs((float)softwareDivs - hardwareDivs) / Mathf.Max(hardwareDivs, softwareDivs));
        
        // Multipliers are truncated to two decimals by flooring x*100 and dividing by 100, so
        // 0.3333 becomes 0.33.
        if (section == 0)
            return (Mathf.Floor(revenueMultipliers*100))/100;
        else if(section == 1)
            return normalRevenue;
        else if(section == 2)
            return (Mathf.Floor(GetCleanMultiplier(cleanPointsReq) * 100)) / 100;

        // Example: a revenue of 10000, a clean multiplier of 0.5 and a balance of 0.33 give 1650.
        return Mathf.RoundToInt(revenue * ((Mathf.Floor(GetCleanMultiplier(cleanPointsReq) * 100)) / 100) * ((Mathf.Floor(revenueMultipliers * 100)) / 100));
    }
    /// <summary>
    /// Returns cleanPoints over the requirement, clamped to between 0.1 and 1, so 3 points against
    /// 8 required gives 0.375. With no clean points it returns 0. With points but a requirement of
    /// 0, the float division gives infinity and Min caps it at 1.
    /// </summary>
    public float GetCleanMultiplier(int cleanPointsReq)
    {
        if (cleanPoints > 0)
            return Mathf.Max(0.1f, Mathf.Min(1, (float)cleanPoints / cleanPointsReq));
        return 0;
    }

    /// <summary>
    /// Maximums are exclusive, so software level 1 earns 3000 to 4000. Janitors hit the default and
    /// earn 0, and an unlisted level breaks out to 0.
    /// </summary>
    public int GetEmployeeRevenue(Occupation occupation, int level)
    {
        switch (occupation)
        {
            case Occupation.Software:
                switch (level)
                {
                    case 1:
                        return UnityEngine.Random.Range(3000, 4001);
                    case 2:
                        return UnityEngine.Random.Range(5000, 7001);
                    case 3:
                        return UnityEngine.Random.Range(8000, 11001);
                    case 4:
                        return UnityEngine.Random.Range(12000, 18001);
                    case 5:
                        return UnityEngine.Random.Range(20000, 32001);
                }
                break;
            case Occupation.Hardware:
                switch (level)
                {
                    case 1:
                        return UnityEngine.Random.Range(2400, 3601);
                    case 2:
                        return UnityEngine.Random.Range(4000, 6001);
                    case 3:
                        return UnityEngine.Random.Range(7000, 11001);
                    case 4:
                        return UnityEngine.Random.Range(11000, 15001);
                    case 5:
                        return UnityEngine.Random.Range(17000, 24001);
                }
                break;
            default:
                return 0;
            
        }

        return 0;
    }
     
    public int GetRent()
    {
        return WorkSpaces[currentSpaceIndex].rent;
    }

    /// <summary>
    /// Although the variable is named for hardware, it counts both hardware and software staff.
    /// Each adds a fresh random 8 to 10, so a base of 100 with 3 such staff yields 124 to 130.
    /// </summary>
    public int GetElectricityCost()
    {
        int hardwareDivCount = 0;
        foreach (Employee employee in Employees)
            if (employee.occupation == Occupation.Hardware || employee.occupation == Occupation.Software)
                hardwareDivCount++;

        return WorkSpaces[currentSpaceIndex].electricityBasePrice + hardwareDivCount * UnityEngine.Random.Range(8, 11);
    }

    public int GetTotalSalaries()
    {
        int salariesTotal = 0;
        foreach (Employee employee in Employees)
            salariesTotal += employee.salary;

        return salariesTotal;
    }

    /// <summary>
    /// Removes the first matching entry and does nothing if the employee is absent.
    /// </summary>
    public void RemoveEmployee(Employee emp)
    {
        Employees.Remove(emp);
    }
    public void RemoveMoney(long moneyToRemove)
    {
        money -= moneyToRemove;
    }

    public void AddMoney(long moneyToAdd)
    {
        this.money += moneyToAdd;
    }

    public long GetMoney()
    {
        return this.money;
    }
    
    /// <summary>
    /// Level stops at 5; the upgrade timer is redrawn for the new level, which is 0 on reaching
    /// level 5.
    /// </summary>
    public void UpgradeEmployee(Employee emp)
    {
        if (emp.level <= 4)
        {
            emp.level++;
            emp.daysTillUpgrade = GetDaysTillUpgrade(emp.occupation, emp.level);
        }
    }

    /// <summary>
    /// Called after AddDay increments daysSinceLastChange, so it normally fires at exactly 14. The
    /// modulo keeps any days beyond a multiple of 14.
    /// </summary>
    public void CheckBankProgress()
    {
        if (daysSinceLastChange >= 14)
        {
            daysSinceLastChange = daysSinceLastChange % 14;
            // There is an 85% chance of growth. Rolls 1-25 give +1%, 26-40 give +2%, 41-55 give
            // +3%, 56-65 give +4%, 66-95 give +5%, and 96-100 give +6%. For example, 10000 at +3%
            // becomes 10300.
            int random = UnityEngine.Random.Range(1, 101);
            if (random <= 85)
            {
                random = UnityEngine.Random.Range(1, 101);
                 if(random <= 25)
                {
                    latestChangeBank = 1.01f;
                    moneyDeposited = Mathf.RoundToInt(moneyDeposited * latestChangeBank);
                }    
                else if (random <= 40)
                {
                    latestChangeBank = 1.02f;
                    moneyDeposited = Mathf.RoundToInt(moneyDeposited * latestChangeBank);
                }
                else if (random <= 55)
                {
                    latestChangeBank = 1.03f;
                    moneyDeposited = Mathf.RoundToInt(moneyDeposited * latestChangeBank);
                }
                else if (random <= 65)
                {
                    latestChangeBank = 1.04f;
                    moneyDeposited = Mathf.RoundToInt(moneyDeposited * latestChangeBank);
                }
                else if (random <= 95)
                {
                    latestChangeBank = 1.05f;
                    moneyDeposited = Mathf.RoundToInt(moneyDeposited * latestChangeBank);
                }
                else
                {
                    latestChangeBank = 1.06f;
                    moneyDeposited = Mathf.RoundToInt(moneyDeposited * latestChangeBank);
                }
            }
            else
            {
                // A loss roll takes 1 to 5 percent 95% of the time, for a multiplier of 0.99 to
                // 0.95. The remaining 5% halves the deposit.
                random = UnityEngine.Random.Range(1, 101);
                if (random <= 95)
                {
                    int randomSmallChange = UnityEngine.Random.Range(1, 6);
                    latestChangeBank = 1-(float)randomSmallChange / 100;
                    moneyDeposited = Mathf.RoundToInt(moneyDeposited * latestChangeBank);
                }
                else
                {
                    latestChangeBank = 0.5f;
                    moneyDeposited = Mathf.RoundToInt(moneyDeposited * latestChangeBank);
                }
            }
        }

        // Both limits are checked on every call, even when no change happened. Reaching 1,000,000
        // or falling to 500 stops tracking and clears the counters, while the deposit amount is
        // left as is.
        if(moneyDeposited >= 1000000)
        {
            trackDaysBank = false;
            daysSinceLastChange = 0;
            latestChangeBank = 0;
        }

        if (moneyDeposited <= 500)
        {
            trackDaysBank = false;
            daysSinceLastChange = 0;
            latestChangeBank = 0;
        }

    }


    /// <summary>
    /// When a coin's countdown expires, a new interval of 2 to 7 days is drawn. Seventy percent of
    /// changes fall within ±maxChange percent and the rest within ±2×maxChange. The price change is
    /// rounded and floored at 10, so 200 at -15% becomes 170.
    /// </summary>
    public void CheckCrypto()
    {
        foreach (CryptoCoin coin in coins)
        {
            coin.daysSinceChange++;
            coin.daysTillChange--;

            if(coin.daysTillChange <= 0)
            {
                coin.daysSinceChange = 0;
                coin.daysTillChange = UnityEngine.Random.Range(2, 8);

                if (UnityEngine.Random.Range(1, 101) <= 70)
                    coin.lastChange = UnityEngine.Random.Range(-coin.maxChange, coin.maxChange + 1);
                else
                    coin.lastChange = UnityEngine.Random.Range(-coin.maxChange * 2, coin.maxChange * 2 + 1);

                coin.currentPrice = Mathf.RoundToInt(coin.currentPrice + (coin.currentPrice * coin.lastChange / 100f));
                if (coin.currentPrice <= 10)
                    coin.currentPrice = 10;
            }
        }
    }

    /// <summary>
    /// Each company has three countdowns. An expired daysTillBig gives a swing of 15 to 25, an
    /// expired daysTillSmall gives company.maxChange to 14, and otherwise the swing is 1 to
    /// maxChange. If both have expired, only the big one is consumed, so the next change takes the
    /// medium path.
    /// </summary>
    public void CheckStocks()
    {
        foreach (StockCompany company in companies)
        {
            company.daysSinceChange++;
            company.daysTillBig--;
            company.daysTillChange--;
            company.daysTillSmall--;

            if (company.daysTillChange <= 0)
            {
                company.daysSinceChange = 0;
                company.daysTillChange = UnityEngine.Random.Range(1, 5);
                int maxChange = 0;
                if (company.daysTillBig <= 0)
                {
                    maxChange = UnityEngine.Random.Range(15, 26);
                    company.daysTillBig = UnityEngine.Random.Range(90, 151);
                }
                else if (company.daysTillSmall <= 0)
                {
                    maxChange = UnityEngine.Random.Range(company.maxChange, 15);
                    company.daysTillSmall = UnityEngine.Random.Range(40, 81);
                }
                else
                    maxChange = UnityEngine.Random.Range(1, company.maxChange + 1);

                // The chance of a rise is 50% plus 5% per changeIndex point, so streaks tilt the
                // odds. A rise adds one and a fall subtracts one, and the tilt is cancelled
                // whenever the 35% reset roll below succeeds.
                if (UnityEngine.Random.Range(1, 101) <= 50 + 5 * company.changeIndex)
                {
                    // With an exclusive maximum, a rise is at most maxChange - 1 percent.
                    company.lastChange = UnityEngine.Random.Range(1, maxChange);
                    company.changeIndex += 1;
                }
                else
                {
                    company.lastChange = UnityEngine.Random.Range(0, -maxChange);
                    company.changeIndex -= 1;
                }

                // Applies the percentage and rounds, with a floor of 30; for example, 1000 at +4%
                // becomes 1040.
                company.currentPrice = Mathf.RoundToInt(company.currentPrice + (company.currentPrice * company.lastChange / 100f));
                if (company.currentPrice <= 30)
                    company.currentPrice = 30;

                if (UnityEngine.Random.Range(1, 101) <= 35)
                    company.changeIndex = 0;
            }
        }
    }


    /// <summary>
    /// The order is counters, markets, bank, employee timers, then the calendar, so callers
    /// checking quits or upgrades after this see today's decrements.
    /// </summary>
    public void AddDay()
    {
        daySinceSave++;
        daySincePaycheck++;
        CheckCrypto();
        CheckStocks();

        // CheckBankProgress can switch tracking off, after which the deposit stops changing.
        if (trackDaysBank)
        {
            daysSinceLastChange++;
            CheckBankProgress();
        }
        

        // These timers only count down here; GetQuitEmployees and GetUpgradeEmployees test them
        // against zero.
        foreach (Employee employee in Employees)
        {
            employee.daysInCompany++;
            employee.daysTillLeave--;
            employee.daysTillUpgrade--;
        }

        // Month lengths are fixed except for February, which asks DateTime.DaysInMonth so leap
        // years count. 28 Feb 2008 goes to 29 Feb, while 28 Feb 2009 goes to 1 Mar. A month
        // outside 1 to 12 matches no case, and the date does not move.
        switch (month)
        {
            case 1:
                if (day >= 31)
                {
                    day = 1;
                    month++;
                }
                else
                    day++;
                break;
            case 2:
                if (day >= DateTime.DaysInMonth(year, 2))
                {
                    day = 1;
                    month++;
                }
                else
                    day++;
                break;
            case 3:
                if (day >= 31)
                {
                    day = 1;
                    month++;
                }
                else
                    day++;
                break;
            case 4:
                if (day >= 30)
                {
                    day = 1;
                    month++;
                }
                else
                    day++;
                break;
            case 5:
                if (day >= 31)
                {
                    day = 1;
                    month++;
                }
                else
                    day++;
                break;
            case 6:
                if (day >= 30)
                {
                    day = 1;
                    month++;
                }
                else
                    day++;
                break;
            case 7:
                if (day >= 31)
                {
                    day = 1;
                    month++;
                }
                else
                    day++;
                break;
            case 8:
                if (day >= 31)
                {
                    day = 1;
                    month++;
                }
                else
                    day++;
                break;
            case 9:
                if (day >= 30)
                {
                    day = 1;
                    month++;
                }
                else
                    day++;
                break;
            case 10:
                if (day >= 31)
                {
                    day = 1;
                    month++;
                }
                else
                    day++;
                break;
            case 11:
                if (day >= 30)
                {
                    day = 1;
                    month++;
                }
                else
                    day++;
                break;
            // December rolls over to 1 January and increments the year, so 31 Dec 2008 becomes 1
            // Jan 2009.
            case 12:
                if (day >= 31)
                {
                    day = 1;
                    month = 1;
                    year++;
                }
                else
                    day++;
                break;
        }
    }
}
