/*
 * Checks GameManager's day-by-day rules directly on managers added as components, not through the
 * UI. Each test sets public fields, calls the manager's methods and reads the fields back. The
 * save test also adds a SaveManager, writes a slot to disk, destroys the manager and expects a
 * newly added one to come back in the same state.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The GameManager rules the jobs rest on, on a GameManager the engine has woken.
public class RuleTests : System.IDisposable
{
    /// <summary>
    /// xUnit creates a new instance of the class for every test, so every test runs on its own
    /// Play, released again through Dispose.
    /// </summary>
    readonly Play play = new Play();

    public void Dispose() { play.Dispose(); }

    static GameManager Manager()
    {
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        // Empty coin and company arrays give the manager markets that hold nothing; the market
        // test assigns its own arrays.
        manager.coins = new CryptoCoin[0];
        manager.companies = new StockCompany[0];
        return manager;
    }

    static Employee Worker(Occupation occupation, int level, int cleanliness = 0)
    {
        // Leave and upgrade counters of 100 keep a worker from quitting or rising unless a test
        // lowers them; cleanliness defaults to zero.
        return new Employee { Name = "W", occupation = occupation, level = level, daysTillLeave = 100, daysTillUpgrade = 100, cleanlinessPoints = cleanliness };
    }

    [Fact]
    public void CalendarKeepsEachMonthsLengthAndTurnsTheYear()
    {
        GameManager manager = Manager();
        // The lengths sum to 366 with a 29-day February, so a year of AddDay calls must wrap to
        // day 1 of month 1 and add one to the year.
        int[] lengths = { 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
        manager.day = 1; manager.month = 1; manager.year = 2008;
        for (int month = 1; month <= 12; month++)
        {
            // From day 1, length minus one calls land on the month's last day; the extra call
            // after the assertion must roll over into day 1 of the next month.
            for (int day = 1; day < lengths[month - 1]; day++)
                manager.AddDay();
            Assert.Equal((lengths[month - 1], month), (manager.day, manager.month));
            manager.AddDay();
        }
        Assert.Equal((1, 1, 2009), (manager.day, manager.month, manager.year));
        // daySinceSave counts all 366 calls, so AddDay never resets it here.
        Assert.Equal(366, manager.daySinceSave);
    }

    [Fact]
    public void RevenueIsCutByCleanlinessAndImbalance()
    {
        GameManager manager = Manager();
        manager.Employees = new List<Employee> { Worker(Occupation.Software, 1), Worker(Occupation.Software, 1), Worker(Occupation.Hardware, 1) };
        // Two software workers, one hardware worker and no janitor: the test expects no revenue at
        // all.
        Assert.Equal(0, manager.CalculateTotalRevenue(10, 10000));
        manager.Employees.Add(Worker(Occupation.Janitor, 1, 3));
        // With a janitor holding 3 cleanliness points the expected results are 0.5 for first
        // arguments 0 and 2, and 2500, a quarter of 10000, for 10.
        Assert.Equal(0.5f, manager.CalculateTotalRevenue(0, 10000));
        Assert.Equal(0.5f, manager.CalculateTotalRevenue(2, 10000));
        Assert.Equal(2500, manager.CalculateTotalRevenue(10, 10000));
        // A second hardware worker evens the two trades and a level 5 janitor adds 6 more points;
        // then 10 returns the full 10000, and 0 and 2 return 1.
        manager.Employees.Add(Worker(Occupation.Hardware, 1));
        manager.Employees.Add(Worker(Occupation.Janitor, 5, 6));
        Assert.Equal(1, manager.CalculateTotalRevenue(0, 10000));
        Assert.Equal(1, manager.CalculateTotalRevenue(2, 10000));
        Assert.Equal(10000, manager.CalculateTotalRevenue(10, 10000));
    }

    [Fact]
    public void BankChangesEveryFourteenDaysAndStopsAtItsBounds()
    {
        GameManager manager = Manager();
        manager.moneyDeposited = 100000;
        manager.trackDaysBank = true;
        // Thirteen days leave the deposit untouched; only the fourteenth applies latestChangeBank,
        // rounded to an int, and resets daysSinceLastChange to 0.
        for (int i = 0; i < 13; i++)
            manager.AddDay();
        Assert.Equal(100000, manager.moneyDeposited);
        manager.AddDay();
        Assert.NotEqual(100000, manager.moneyDeposited);
        Assert.Equal(Mathf.RoundToInt(100000 * manager.latestChangeBank), manager.moneyDeposited);
        Assert.Equal(0, manager.daysSinceLastChange);

        // A deposit of 1000000 and one of 500 both end tracking when checked; the low one also
        // zeroes latestChangeBank.
        manager.moneyDeposited = 1000000;
        manager.CheckBankProgress();
        Assert.False(manager.trackDaysBank);
        manager.trackDaysBank = true;
        manager.moneyDeposited = 500;
        manager.CheckBankProgress();
        Assert.False(manager.trackDaysBank);
        Assert.Equal(0, manager.latestChangeBank);
    }

    [Fact]
    public void CoinsAndStocksMoveWithinTheirLimitsAndFloors()
    {
        GameManager manager = Manager();
        // A daysTillChange of 1 makes every price move on the first AddDay; the cheap entries
        // start at the floors the loop asserts, 10 for the coin and 30 for the company with
        // changeIndex -20.
        CryptoCoin coin = new CryptoCoin { currentPrice = 1000, maxChange = 10, daysTillChange = 1 };
        CryptoCoin cheapCoin = new CryptoCoin { currentPrice = 10, maxChange = 50, daysTillChange = 1 };
        StockCompany company = new StockCompany { currentPrice = 1000, maxChange = 5, daysTillChange = 1, daysTillBig = 500, daysTillSmall = 500 };
        StockCompany cheapCompany = new StockCompany { currentPrice = 30, maxChange = 5, daysTillChange = 1, changeIndex = -20 };
        manager.coins = new[] { coin, cheapCoin };
        manager.companies = new[] { company, cheapCompany };
        for (int i = 0; i < 200; i++)
        {
            // Prices are read before AddDay so the new price can be rebuilt from the old one: for
            // 1000 and a lastChange of -4 the expected price is round(1000 - 40) = 960.
            int coinPrice = coin.currentPrice, companyPrice = company.currentPrice;
            manager.AddDay();
            if (coin.daysSinceChange == 0)
            {
                Assert.InRange(coin.lastChange, -20, 20);
                Assert.Equal(Mathf.RoundToInt(coinPrice + coinPrice * coin.lastChange / 100f), coin.currentPrice);
                Assert.InRange(coin.daysTillChange, 2, 7);
            }
            if (company.daysSinceChange == 0)
                Assert.Equal(Mathf.RoundToInt(companyPrice + companyPrice * company.lastChange / 100f), company.currentPrice);
            // The company's lastChange stays within -25 to 25 on every day, not only on change
            // days.
            Assert.InRange(company.lastChange, -25, 25);
            Assert.True(cheapCoin.currentPrice >= 10);
            Assert.True(cheapCompany.currentPrice >= 30);
        }
    }

    [Fact]
    public void QuittersAndUpgradesAreChosenByTheirDays()
    {
        GameManager manager = Manager();
        Employee leaving = Worker(Occupation.Software, 2);
        leaving.daysTillLeave = 0;
        Employee due = Worker(Occupation.Hardware, 4);
        due.daysTillUpgrade = 0;
        Employee top = Worker(Occupation.Janitor, 5);
        top.daysTillUpgrade = 0;
        Employee dueAndLeaving = Worker(Occupation.Janitor, 1);
        dueAndLeaving.daysTillUpgrade = dueAndLeaving.daysTillLeave = 0;
        manager.Employees = new List<Employee> { leaving, due, top, dueAndLeaving, Worker(Occupation.Software, 1) };
        // Quitters come back in list order; the janitor due for an upgrade but also at
        // daysTillLeave 0 counts as quitting.
        Assert.Equal(new[] { leaving, dueAndLeaving }, manager.GetQuitEmployees());
        // Only the level 4 worker qualifies: the level 5 janitor is already at the top and the one
        // who is leaving is left out.
        Assert.Equal(new[] { due }, manager.GetUpgradeEmployees());
        manager.UpgradeEmployee(due);
        manager.UpgradeEmployee(top);
        // Upgrading raises the level from 4 to 5 while daysTillUpgrade stays 0; upgrading a worker
        // already at level 5 leaves it at 5.
        Assert.Equal((5, 0), (due.level, due.daysTillUpgrade));
        Assert.Equal(5, top.level);
    }

    static string Snapshot(GameManager m)
    {
        // Gathers the fields the save should carry into one object turned into JSON, so the states
        // before saving and after loading are compared in one assertion.
        return JsonUtility.ToJson(new { m.companyName, m.money, m.workSessionsCompleted, m.day, m.month, m.year, m.daySinceSave, m.daySincePaycheck, m.currentSpaceIndex, m.Employees, m.cleanPoints, m.moneyDeposited, m.daysSinceLastChange, m.latestChangeBank, m.trackDaysBank, m.coins, m.companies });
    }

    [Fact]
    public void SaveRoundTripsEveryFieldThroughAnEncodedFile()
    {
        GameManager manager = Manager();
        SaveManager saves = new GameObject("SaveManager").AddComponent<SaveManager>();
        // One engine frame runs after the SaveManager is added and before a slot is chosen.
        Engine.Frame(0.1f);
        saves.ChangeCurrentSave(2);
        manager.companyName = "Acme inc.";
        // A money value above the int range checks that the full long survives the round trip.
        manager.money = 123456789012;
        manager.workSessionsCompleted = 7;
        manager.day = 3; manager.month = 11; manager.year = 2011;
        manager.daySinceSave = 4; manager.daySincePaycheck = 6; manager.currentSpaceIndex = 5; manager.cleanPoints = 9;
        manager.moneyDeposited = 4321; manager.daysSinceLastChange = 13; manager.latestChangeBank = 1.05f; manager.trackDaysBank = true;
        manager.Employees = new List<Employee> { Worker(Occupation.Janitor, 3, 3) };
        manager.coins = new[] { new CryptoCoin { name = "Bytecoin", currentPrice = 99, unitsBought = 12, lastChange = -4 } };
        manager.companies = new[] { new StockCompany { name = "Macrohard", nameShort = "MCH", currentPrice = 70, unitsBought = 3, changeIndex = -2 } };
        string before = Snapshot(manager);
        saves.SaveGame();
        string file = File.ReadAllText(Path.Combine(Application.persistentDataPath, "Saves", "Save2.inc"));
        // The slot file holds Base64 text, and even after the Base64 is undone the company name
        // must not appear in it.
        Assert.DoesNotContain("Acme", System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(file)));

        // Object.Destroy takes effect only at the end of a frame, so a frame runs before the
        // replacement manager is added and expected to become GameManager.gameInstance after
        // LoadGame.
        Object.Destroy(manager.gameObject);
        Engine.Frame(0.1f);
        GameManager loaded = new GameObject("GameManager").AddComponent<GameManager>();
        saves.LoadGame();
        Assert.Same(loaded, GameManager.gameInstance);
        Assert.Equal(before, Snapshot(loaded));
        // GetCompanyName reads the name back from slot 2 by its number.
        Assert.Equal("Acme inc.", saves.GetCompanyName(2));
    }
}
