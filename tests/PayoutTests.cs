/*
 * Calls the payout methods directly instead of playing: FinishSes on the work session component
 * and SetResult on the gamble manager. Each test compares the money change with the expected band
 * or amount.
 */
using Xunit;

// The payout rules behind the work session and the slot machine, each branch.
public class PayoutTests : System.IDisposable
{
    readonly Play play = new Play();

    public PayoutTests() { play.NewCompany(); }

    public void Dispose() { play.Dispose(); }

    [Fact]
    public void WorkSessionsPayMoreAsTheyAddUp()
    {
        WorkSession work = play.Get<GameButtons>("Canvas").workSesPanel.GetComponent<WorkSession>();
        // Each row sets the count of finished sessions and expects pay within a band, from
        // 1000–3500 at 0 up to 9500–11000 at 100. Every call also adds one to the count.
        foreach ((int done, int least, int most) in new[] { (0, 1000, 3500), (5, 3500, 5000), (20, 5000, 7500), (50, 7501, 9500), (100, 9500, 11000) })
        {
            play.Game.workSessionsCompleted = done;
            long before = play.Game.money;
            work.FinishSes();
            Assert.InRange(play.Game.money - before, least, most);
            Assert.Equal(done + 1, play.Game.workSessionsCompleted);
        }
    }

    [Fact]
    public void EachSlotOutcomePaysItsMultiplier()
    {
        play.Do("click GambleTab");
        GambleManager gamble = play.Get<GambleManager>("Gamble");
        play.Do("type Gamble/Bet 100", "click Gamble/Play", "wait 2");
        // For a 1000 bet, the six outcomes change money by −1000, 0, 200, 500, 1000 and 4000, and
        // each sets its rarity label.
        foreach ((int outcome, string rarity, long change) in new[] { (0, "Lost", -1000L), (1, "Play Again", 0), (2, "Common", 200), (3, "Rare", 500), (4, "Super Rare", 1000), (5, "Jackpot!", 4000) })
        {
            long before = play.Game.money;
            gamble.SetResult(outcome, 1000);
            Assert.Equal(before + change, play.Game.money);
            Assert.Equal(rarity, play.Get<TMPro.TMP_Text>("Rarity").text);
        }

        // Common and Rare wins on a bet past the int range are paid in full.
        long start = play.Game.money;
        // On a bet of 20,000,000,000, Common pays 4,000,000,000, shown as "+4.00 B", and Rare pays
        // 10,000,000,000, for 14,000,000,000 in total.
        gamble.SetResult(2, 20000000000);
        Assert.Equal("+4.00 B", play.Get<TMPro.TMP_Text>("Outcome").text);
        gamble.SetResult(3, 20000000000);
        Assert.Equal(start + 14000000000, play.Game.money);
    }
}
