/*
 * Exercises the Manage, Stats, Invest and Gamble tabs from a new company holding $10,000. Each
 * action is checked through the shown labels and GameManager fields. Coin and stock prices come
 * from the game itself, so expected sums are computed from currentPrice instead of being fixed.
 * Tests seed fields such as money, moneyDeposited, unitsBought or latestChangeBank to reach
 * limits, then verify caps, validation messages and the fees taken on trades and bank moves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Workspaces, statistics and the money menus: invest, bank, crypto, stocks and the slot machine.
public class InvestTests : System.IDisposable
{
    readonly Play play = new Play();

    public InvestTests() { play.NewCompany(); }

    public void Dispose() { play.Dispose(); }

    [Fact]
    public void WorkSpacesBrowseAndBuyAfterTwoConfirms()
    {
        // $30,000 covers the 21.20 K Basement Office but not the 62.50 K space after it. The
        // 4-second waits let each slide finish.
        play.Game.money = 30000;
        play.Do("click ManageTab", "click WorkSpacesTab", "wait 4");
        string current = play.Show("WorkSpaces");
        Assert.Contains("Name: \"Parents' Garage\"", current);
        Assert.Contains("[button, disabled] \"Current WorkSpace\"", current);
        // Previous on the first space stays on Parents' Garage rather than wrapping around.
        play.Do("click WorkSpaces/Previous", "wait 4");
        Assert.Contains("Name: \"Parents' Garage\"", play.Show("WorkSpaces"));
        play.Do("click WorkSpaces/Next", "wait 4");
        string next = play.Show("WorkSpaces");
        Assert.Contains("Name: \"Basement Office\"", next);
        Assert.Contains("Capacity: \"Employee Capacity : 8\"", next);
        Assert.Contains("Buy: [button] \"Buy (Price : 21.20 K $)\"", next);
        play.Do("click WorkSpaces/Next", "wait 4");
        Assert.Contains("\"Buy (Price : 62.50 K $)\"", play.Show("WorkSpaces"));
        // Buy on a space the company can't afford opens no confirmation.
        play.Do("click WorkSpaces/Buy");
        Assert.DoesNotContain("Confirm", play.Show("WorkSpaces"));
        // Buying takes two confirmations, the Confirm panel and then Panel2's "Are you sure?".
        play.Do("click WorkSpaces/Previous", "wait 4", "click WorkSpaces/Buy", "click Confirm/Panel/Confirm");
        Assert.Contains("Are you sure?", play.Show("WorkSpaces"));
        play.Do("click Panel2/Confirm", "wait 1.2");
        // The purchase leaves index 1 and 30,000 − 21,200 = 8,800 in money, and the day has moved
        // from 8 to 9.
        Assert.Equal((1, 30000L - 21200), (play.Game.currentSpaceIndex, play.Game.money));
        Assert.Equal(9, play.Game.day);
        play.Do("wait 1.5", "click ManageTab", "click WorkSpacesTab", "click WorkSpaces/Previous", "wait 4");
        // After moving, the old garage can no longer be bought.
        Assert.Contains("Buy: [button, disabled] \"Not Available\"", play.Show("WorkSpaces"));
    }

    [Fact]
    public void StatisticsSumTheCompany()
    {
        // Seeded holdings let the asset sum be predicted.
        play.Game.moneyDeposited = 2000;
        play.Game.coins[2].unitsBought = 10;
        play.Game.companies[1].unitsBought = 4;
        play.Game.workSessionsCompleted = 6;
        // A single Hardware employee gives "1 (max 4)" at the starting workspace and a zero
        // Software count.
        play.Game.Employees.Add(new Employee { Name = "Eli Cook", occupation = Occupation.Hardware, level = 1 });
        play.Do("click GambleTab", "click StatsTab");
        // Assets are deposits plus units × current price for each holding: 2000 + 10 × coin price
        // + 4 × stock price. Total worth adds the $10,000 wallet.
        long assets = 2000 + 10 * play.Game.coins[2].currentPrice + 4 * play.Game.companies[1].currentPrice;
        string stats = play.Show("Stats");
        foreach (string line in new[] { "Company name : Acme inc.", "8 February 2008", $"Total worth : <color=#10C000>${10000 + assets:N0}", $"In assets : <color=#10C000>${assets:N0}", "In wallet : <color=#10C000>$10,000", "Current Workspace : Parents' Garage", "Total employees : 1 (max 4)", "Hardware</color> : 1", "Software</color> : 0", "Work Sessions completed : 6" })
            Assert.Contains(line, stats);
    }

    [Fact]
    public void InvestPanelsOpenAndClose()
    {
        play.Do("click InvestTab");
        // Each panel fades in to alpha 1 with exactly one close button listed in Invest, and
        // closing it removes the panel from the screen.
        foreach (string panel in new[] { "Bank", "Crypto", "Stocks" })
        {
            play.Do($"click Invest/{panel}", "wait 1");
            Assert.Equal(1, play.Get<CanvasGroup>(panel + "Panel").alpha);
            Assert.Single(play.Show("Invest").Split('\n'), l => l.Contains("Panel/Close"));
            play.Do($"click {panel}Panel/Close", "wait 1");
            Assert.DoesNotContain(panel + "Panel", play.Show());
        }
    }

    [Fact]
    public void BankTakesDepositsAndWithdrawalsWithFeesAndChecks()
    {
        play.Do("click InvestTab", "click Invest/Bank", "click Main/Deposit");
        // These three inputs are rejected, each with its own message: a non-number, more than the
        // wallet holds, and a 1000 deposit, which is below the minimum.
        foreach ((string amount, string message) in new[] { ("lots", "! Invalid Input !"), ("20000", "! Not Enough Funds !"), ("1000", "! Deposit Too Small !") })
        {
            play.Do("type Deposit/Amount " + amount, "click Deposit/Confirm");
            Assert.Contains(message, play.Show("Deposit"));
        }
        // Depositing 8400 empties the wallet down to 1600 but credits only 8000, so 400 is lost on
        // the way. The deposit also sets trackDaysBank.
        play.Do("type Deposit/Amount 8400", "click Deposit/Confirm");
        Assert.Equal((1600L, 8000, true), (play.Game.money, play.Game.moneyDeposited, play.Game.trackDaysBank));
        Assert.Contains("\"Deposit Successful\"", play.Show("Result"));
        Assert.Contains("Final Balance :\\n1.60 K", play.Show("Result"));
        Assert.Contains("Currently Deposited :\\n8.00 K", play.Show("BankPanel"));

        play.Do("click Result/Back", "click Main/Withdraw", "type Withdraw/Amount 7600");
        // With 8000 deposited, withdrawing 7600 would leave 400, under the 500 that must remain.
        Assert.Contains("\"Sum too big, 500 must remain in account\"", play.Show("Withdraw"));
        play.Do("type Withdraw/Amount -5");
        Assert.Contains("InHand: \"Invalid Input\"", play.Show("Withdraw"));
        // Withdrawing 7000 puts 5950 in hand, which is 85% of 7000, and leaves 1000 deposited.
        play.Do("type Withdraw/Amount 7000");
        Assert.Contains("InHand: \"In hand : 5.95 K\"", play.Show("Withdraw"));
        play.Do("click Withdraw/Confirm");
        Assert.Equal((1600L + 5950, 1000), (play.Game.money, play.Game.moneyDeposited));
        Assert.Contains("\"Withdraw Successful\"", play.Show("Result"));

        // After reopening the panel, the seeded daily change shows as "-(*0.97)".
        play.Game.latestChangeBank = 0.97f;
        play.Do("click BankPanel/Close", "wait 1", "click Invest/Bank");
        Assert.Contains("-(*0.97)", play.Show("BankPanel"));
        // With 900 in hand, the deposit field is disabled. Withdrawing 500 raises the wallet above
        // that level and enables the field again.
        play.Game.money = 900;
        play.Do("click BankPanel/Close", "wait 1", "click Invest/Bank", "click Result/Back", "click Main/Deposit");
        Assert.Contains("Deposit/Amount: [input, disabled]", play.Show("Deposit"));
        play.Do("click Deposit/Back", "click Main/Withdraw", "type Withdraw/Amount 500", "click Withdraw/Confirm", "click Result/Back", "click Main/Deposit");
        Assert.Contains("Deposit/Amount: [input]", play.Show("Deposit"));
    }

    [Fact]
    public void CryptoBuysAndSellsWithinLimitsAndFee()
    {
        // coins[2] appears on screen as Coin3, and selecting it disables its own Select button.
        CryptoCoin coin = play.Game.coins[2];
        play.Do("click InvestTab", "click Invest/Crypto", "click Coin3/Select");
        Assert.Contains("coinTitleText: \"Dogebyte\"", play.Show("CryptoPanel"));
        Assert.Contains("Coin3/Select: [button, disabled]", play.Show("CryptoPanel"));
        // Buy stays disabled for 1001 units, for 0, for a non-number, and for one unit more than
        // $10,000 can pay for. The "Max 900" placeholder after buying 100 matches a 1000-unit cap.
        foreach (string units in new[] { "1001", "0", "many", $"{10000 / coin.currentPrice + 1}" })
        {
            play.Do("type CryptoPanel/Amount " + units);
            Assert.Contains("CryptoPanel/Buy: [button, disabled]", play.Show("CryptoPanel"));
        }
        play.Do("type CryptoPanel/Amount 100");
        Assert.Contains("CryptoPanel/Buy: [button] \"Buy\"", play.Show("CryptoPanel"));
        // Sell is disabled while no units are owned.
        Assert.Contains("CryptoPanel/Sell: [button, disabled]", play.Show("CryptoPanel"));
        play.Do("click CryptoPanel/Buy");
        Assert.Equal((10000L - 100 * coin.currentPrice, 100), (play.Game.money, coin.unitsBought));
        Assert.Contains("(placeholder \"Max 900\")", play.Show("CryptoPanel"));
        Assert.Contains($"Coin3/Worth: \"Your Worth :\\n{100 * coin.currentPrice / 1000}.", play.Show("CryptoPanel"));
        // Selling more than the 100 owned is refused.
        play.Do("type CryptoPanel/Amount 101");
        Assert.Contains("CryptoPanel/Sell: [button, disabled]", play.Show("CryptoPanel"));
        play.Do("type CryptoPanel/Amount 50", "click CryptoPanel/Sell");
        // Selling 50 pays price × 50 × 0.98, rounded, so 2% is kept.
        Assert.Equal(10000L - 100 * coin.currentPrice + Mathf.RoundToInt(coin.currentPrice * 50 * 0.98f), play.Game.money);
        Assert.Equal(50, coin.unitsBought);
    }

    [Fact]
    public void StocksTickerLogoAndTradesWithinLimitsAndFee()
    {
        // companies[3] appears on screen as Company4. The 6-second wait lets the ticker and logo
        // start.
        StockCompany company = play.Game.companies[3];
        play.Do("click InvestTab", "click Invest/Stocks", "wait 6");
        string screen = play.Show("StocksPanel");
        Assert.Contains("Company4/Name: \"Goggle\"", screen);
        Assert.Contains($"Company4/Price: \"Stock price :\\n{company.currentPrice} (0%)\"", screen);
        Assert.Contains("Logo: [animation \"selrimextrading\"", screen);
        // At least two ticker clones exist, and the first one moves 150 units to the right each
        // second, within one unit.
        Assert.True(screen.Split('\n').Count(l => l.Contains("TickerText(Clone)")) >= 2);
        float x = Host.Find("TickerText(Clone)").transform.localPosition.x;
        play.Do("wait 1");
        Assert.InRange(Host.Find("TickerText(Clone)").transform.localPosition.x - x, 149, 151);

        play.Do("click Company4/Select", "wait 1");
        Assert.Contains("CompanyInfo/Name: \"Goggle\\n(GOGL)\"", play.Show("StocksPanel"));
        // With 9990 units held, the cap is 10,000, so 11 more are refused and 10 are accepted.
        company.unitsBought = 9990;
        play.Do("type CompanyInfo/Amount 11");
        Assert.Contains("CompanyInfo/Buy: [button, disabled]", play.Show("CompanyInfo"));
        play.Do("type CompanyInfo/Amount 10", "click CompanyInfo/Buy");
        Assert.Equal((10000, 10000L - 10 * company.currentPrice), (company.unitsBought, play.Game.money));
        play.Do("type CompanyInfo/Amount 1000", "click CompanyInfo/Sell");
        // Selling 1000 pays price × 1000 × 0.96, rounded, so 4% is kept.
        Assert.Equal(10000L - 10 * company.currentPrice + Mathf.RoundToInt(company.currentPrice * 1000 * 0.96f), play.Game.money);
    }

    [Fact]
    public void GambleChecksTheBetSpinsAndPaysByOutcome()
    {
        // A non-number is rejected with "Invalid Bet", and both 99 and 20000 get the same
        // too-big-or-too-small message.
        play.Do("click GambleTab", "type Gamble/Bet seven", "click Gamble/Play");
        Assert.Contains("(placeholder \"Invalid Bet\")", play.Show("Gamble"));
        play.Do("type Gamble/Bet 99", "click Gamble/Play");
        Assert.Contains("(placeholder \"Bet too big or too small\")", play.Show("Gamble"));
        play.Do("type Gamble/Bet 20000", "click Gamble/Play");
        Assert.Contains("(placeholder \"Bet too big or too small\")", play.Show("Gamble"));

        play.Do("type Gamble/Bet 1000", "click Gamble/Play", "wait 0.7");
        // 0.7 seconds into the spin, the Seven1 reel symbol must be within 89 degrees of upright.
        // After another 1.5 seconds it is gone and the result shows.
        Assert.InRange(Host.Find("Seven1").transform.localRotation.eulerAngles.x, -89, 89);
        play.Do("wait 1.5");
        Assert.DoesNotContain("Seven1", play.Show());
        long before = 10000;
        for (int round = 0; round < 6; round++)
        {
            string result = play.Show("Result");
            Assert.Contains("Bet Again: [button] \"bet again sum (1.00 K)\"", result);
            // This maps the result text to the money change on a 1000 bet. The surrounding quotes
            // keep "Rare" from matching inside "Super Rare". Amounts under 1000 show as a plain
            // number, like "+200", and larger ones as thousands, like "+4.00 K".
            long expected = result.Contains("\"Lost\"") ? -1000 : result.Contains("\"Play Again\"") ? 0 : result.Contains("\"Common\"") ? 200
                : result.Contains("\"Rare\"") ? 500 : result.Contains("\"Super Rare\"") ? 1000 : 4000;
            Assert.Contains(expected < 0 ? "Outcome: \"-1.00 K\"" : $"Outcome: \"+{(expected >= 1000 ? expected / 1000 + ".00 K" : expected.ToString())}\"", result);
            Assert.Equal(before + expected, play.Game.money);
            before = play.Game.money;
            // Bet Again repeats the same 1000 bet, so each round can be checked against the
            // previous balance.
            play.Do("click Bet Again", "wait 2");
        }
        play.Do("click Result/Back");
        Assert.DoesNotContain("Result", play.Show("Gamble"));
        // The fortune line shows money in thousands.
        Assert.Contains($"Your fortune stands at : {play.Game.money / 1000}.", play.Show("Gamble"));
    }
}
