/*
 * Drives the game screen through the Play helper with text commands (click, type, key, hover,
 * wait) and checks the text that show returns along with GameManager fields. Every test starts
 * from a company built in the constructor, and Dispose removes that company's data folder. Tests
 * write GameManager fields directly to reach states that are slow to reach by play, such as huge
 * money, the last day of the year or a pending auto-save, and then trigger End Day. SolveMiniGame
 * plays whichever of the four mini-games is open, so a whole work session can run to its finish.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The jobs of the game screen: tabs, work sessions, days, events, auto-save, pause and game over.
public class GameTests : System.IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own freshly created company
    /// and temp folder.
    /// </summary>
    readonly Play play = new Play();

    public GameTests() { play.NewCompany(); }

    public void Dispose() { play.Dispose(); }

    /// <summary>
    /// End Day refuses clicks while something covers it or while an earlier transition is still
    /// running, as the pause tests show, so the helper waits 1.5 seconds first; the 1.2 seconds
    /// afterwards let the next scene appear before callers inspect it.
    /// </summary>
    void EndDay()
    {
        play.Do("wait 1.5", "click End Day", "wait 1.2");
    }

    [Fact]
    public void GameScreenShowsTheDateTabsAndMoney()
    {
        // The banner shows the long date. Hovering Wallet swaps the money label for the short
        // date, and the open tab's button is disabled and underlined.
        Assert.Contains("DateBanner/Date: \"08 February 2008\"", play.Show());
        Assert.Contains("Money: \"$ 10.00 K\"", play.Show("MenuBar"));
        play.Do("hover Wallet");
        Assert.Contains("Date: \"08/02/08\"", play.Show("MenuBar"));
        Assert.DoesNotContain("Money", play.Show("MenuBar"));
        play.Do("leave Wallet", "click GambleTab");
        string screen = play.Show();
        Assert.Contains("GambleTab: [button, disabled] \"Gamble\" {Underline}", screen);
        Assert.Contains("StatsTab: [button] \"Stats\"", screen);
        Assert.Contains("Menus/Gamble/Title", screen);
        Assert.DoesNotContain("Menus/Stats", screen);
        play.Do("click ManageTab", "click WorkSpacesTab");
        Assert.Contains("Menus/Manage/WorkSpaces/Name", play.Show());
        Assert.DoesNotContain("Menus/Manage/Hiring", play.Show());

        // The money label is checked only after End Day. 1,234,567,890,123 is expected to read "$
        // 1.23 T", two decimals of trillions.
        play.Game.money = 1234567890123;
        EndDay();
        Assert.Contains("Money: \"$ 1.23 T\"", play.Show("MenuBar"));
    }

    // Solves whichever mini-game is on the screen, with one wrong try first.
    void SolveMiniGame()
    {
        // Each game name is tried in turn, and the final branch assumes the line game is the one
        // on screen.
        if (Host.Find("MathGame") != null)
        {
            MiniGameMath math = play.Get<MiniGameMath>("MathGame");
            // There are three rounds. A wrong answer (solution + 1) must leave miniProgress equal
            // to the round index, and the right answer then moves it on.
            for (int i = 0; i < 3; i++)
            {
                play.Do($"type MathGame/Answer {math.solution + 1}");
                Assert.Equal(i, math.miniProgress);
                play.Do($"type MathGame/Answer {math.solution}");
            }
        }
        else if (Host.Find("WordGame") != null)
        {
            MiniGameWord word = play.Get<MiniGameWord>("WordGame");
            // There are six words. The "i/6" counter is checked before each pair of a wrong word
            // and the picked word.
            for (int i = 0; i < 6; i++)
            {
                Assert.Contains($"\"{i}/6\"", play.Show("WordGame"));
                play.Do("type WordGame/Answer wrong", $"type WordGame/Answer {word.pickedWord}");
            }
        }
        else if (Host.Find("GuessGame") != null)
        {
            MiniGameGuess guess = play.Get<MiniGameGuess>("GuessGame");
            // This is a binary search over 1 to 1000 that narrows on each < or > hint until the
            // game closes. For example, with solution 700 the guesses run 500 <, 750 >, 625 <, 687
            // <, 718 >, 702 >, 694 <, 698 <, then 700.
            int low = 1, high = 1000;
            while (Host.Find("GuessGame") != null)
            {
                int middle = (low + high) / 2;
                play.Do($"type GuessGame/Answer {middle}");
                string hint = play.Show("GuessGame");
                if (middle < guess.solution)
                {
                    Assert.Contains("\"<\"", hint);
                    low = middle + 1;
                }
                else if (middle > guess.solution)
                {
                    Assert.Contains("\">\"", hint);
                    high = middle - 1;
                }
            }
        }
        else
        {
            MiniGameLine line = play.Get<MiniGameLine>("LineGame");
            // This is the horizontal gap between the moving line and the red part, and a gap of 40
            // or less is treated as a hit.
            float Distance() => Mathf.Abs(line.line.transform.localPosition.x - line.redPart.transform.localPosition.x);
            // Space is pressed only when the line is close, and otherwise time advances by about
            // one 60 Hz frame. Progress is checked to read "n/3" after every step.
            while (line.miniProgress < 2)
            {
                play.Do(Distance() <= 40 ? "key Space" : "wait 0.016");
                Assert.Contains($"\"{line.miniProgress}/3\"", play.Show("LineGame"));
            }
            // To miss, the loop waits until the gap is at least 200 before pressing, and that
            // press must drop miniProgress back to 0.
            while (Distance() < 200)
                play.Do("wait 0.016");
            play.Do("key Space");
            Assert.Equal(0, line.miniProgress);
            // The game is then played until it closes, followed by a short wait for the panel to
            // go away.
            while (Host.Find("LineGame") != null)
                play.Do(Distance() <= 40 ? "key Space" : "wait 0.016");
            play.Do("wait 0.1");
        }
    }

    [Fact]
    public void WorkSessionPlaysFourMiniGamesAndPaysOnFinish()
    {
        // While a session runs, Start Work is disabled and struck through. Quit asks for
        // confirmation, and answering No keeps the session going.
        play.Do("click Start Work", "wait 2");
        Assert.Contains("[button, disabled] \"Start Work\" {Strikethrough}", play.Show("MenuBar"));
        play.Do("click WorkSession/Quit");
        Assert.Contains("Leave the work session?", play.Show());
        play.Do("click No");
        Assert.DoesNotContain("Leave", play.Show());
        for (int game = 0; game < 4; game++)
        {
            Assert.Contains($"Progress: \"{game}/4\"", play.Show("WorkSession"));
            SolveMiniGame();
        }
        Assert.Contains("Progress: \"4/4\"", play.Show());
        // Pay is the gain over the starting $10,000. The finish label shows it in thousands with
        // the hundredths truncated, so 2345 reads "+2.34 K" (2345 / 1000 = 2 and 2345 / 10 % 100 =
        // 34).
        long paid = play.Game.money - 10000;
        Assert.InRange(paid, 1000, 3500);
        Assert.Equal(1, play.Game.workSessionsCompleted);
        Assert.Contains($"Finish/Money: \"+{paid / 1000}.{paid / 10 % 100:d2} K\"", play.Show());
        play.Do("click Continue", "wait 1.2");
        Assert.Contains("scene: Events", play.Show());
        // Continuing after a finished session moves the date from 8 to 15 February and opens the
        // Events scene.
        Assert.Equal((15, 2), (play.Game.day, play.Game.month));
    }

    [Fact]
    public void LeavingAWorkSessionAfterConfirmClosesIt()
    {
        // Confirming Yes closes the panel without counting the session as completed.
        play.Do("click Start Work", "wait 2", "click WorkSession/Quit", "click Yes", "wait 1");
        Assert.DoesNotContain("WorkSession", play.Show());
        Assert.Equal(0, play.Game.workSessionsCompleted);
    }

    [Fact]
    public void EndDayPassesADayAndAutoSavesEveryFifthDay()
    {
        // Days 9 to 12 pass one per End Day and stay on the Game scene.
        for (int day = 9; day <= 12; day++)
        {
            EndDay();
            Assert.Contains("scene: Game", play.Show());
            Assert.Equal(day, play.Game.day);
        }
        play.Game.month = 12;
        play.Game.day = 31;
        EndDay();
        Assert.Contains("scene: AutoSave", play.Show());
        // On 31 December, End Day wraps to 1 January 2009. Being the fifth End Day, it opens
        // AutoSave and resets daySinceSave to 0.
        Assert.Equal((1, 1, 2009, 0), (play.Game.day, play.Game.month, play.Game.year, play.Game.daySinceSave));
        play.WaitFor("scene: Game");
        EndDay();
        EndDay();
        Assert.Contains("scene: Events", play.Show());
    }

    [Fact]
    public void AutoSaveWritesTheSaveThenReturnsToTheGame()
    {
        // With daySinceSave at 4, the next End Day saves. Money is overwritten afterwards, so
        // LoadGame returning 777 and day 9 shows the save was written with the values from that
        // moment.
        play.Game.daySinceSave = 4;
        play.Game.money = 777;
        EndDay();
        Assert.Contains("Saving your company", play.Show());
        play.Game.money = 1;
        SaveManager.saveInstance.LoadGame();
        Assert.Equal((777L, 9), (play.Game.money, play.Game.day));
        play.WaitFor("scene: Game");
    }
}

public class PauseAndEndTests : System.IDisposable
{
    readonly Play play = new Play();

    public PauseAndEndTests() { play.NewCompany(); }

    public void Dispose() { play.Dispose(); }

    [Fact]
    public void WhatCoversTheScreenStopsTheClick()
    {
        // Escape opens the pause menu, which covers End Day. After it closes, a click starts the
        // day transition, and a second click 0.5 seconds later is also refused. One second on, the
        // day is 9 and the first line of show names the Game scene.
        play.Do("key Escape");
        Assert.Contains("End Day can't be clicked", play.Do("click End Day"));
        play.Do("key Escape", "click End Day", "wait 0.5");
        Assert.Contains("End Day can't be clicked", play.Do("click End Day"));
        play.Do("wait 1");
        Assert.Equal((9, "scene: Game"), (play.Game.day, play.Show().Split('\n')[0]));

        // An icon on the button is the button's own: the click still reaches it.
        new GameObject("Icon").AddComponent<UnityEngine.UI.Image>().transform.SetParent(Host.Find("End Day").transform);
        // Once the transition ends, a click on the added icon goes through, and an empty result
        // means no refusal was reported.
        play.Do("wait 1.5");
        Assert.Equal("", play.Do("click End Day"));
    }

    [Fact]
    public void PauseStopsTimeAndExitAndSaveGoesBackToTheMenu()
    {
        // Pausing during a session freezes the panel's fade, so alpha is unchanged over two
        // seconds. After Resume, alpha reaches 1.
        play.Do("click Start Work", "key Escape");
        Assert.Contains("Pause/Resume", play.Show());
        float alpha = play.Get<CanvasGroup>("WorkSession").alpha;
        play.Do("wait 2");
        Assert.Equal(alpha, play.Get<CanvasGroup>("WorkSession").alpha);
        play.Do("click Resume", "wait 2");
        Assert.DoesNotContain("Pause/Resume", play.Show());
        Assert.Equal(1, play.Get<CanvasGroup>("WorkSession").alpha);

        // Pressing Escape while saving still leaves Exit and Save on screen, and the day stays 9.
        // The main menu plays Menu Theme, and loading slot 1 brings back day 9.
        play.Do("key Escape", "click Exit and Save");
        Assert.Contains("Saving your company", play.Show());
        play.Do("key Escape");
        Assert.Contains("Exit and Save", play.Show());
        Assert.Equal(9, play.Game.day);
        play.WaitFor("scene: Main Menu");
        Assert.Equal("Menu Theme", play.Get<AudioSource>("MusicSource").clip.name);
        play.Do("wait 3", "click Load Save", "click Save1/Load");
        play.WaitFor("scene: Game");
        Assert.Equal(9, play.Game.day);
    }

    [Fact]
    public void MoneyBelowZeroEndsTheGameAndDeletesTheSave()
    {
        // NewCompany used slot 1, so Save1.inc exists in the data folder. Money below zero at End
        // Day opens EndGame, removes that file and sets the current save to 0.
        string save = System.IO.Path.Combine(play.dataPath, "Saves", "Save1.inc");
        Assert.True(System.IO.File.Exists(save));
        play.Game.money = -1;
        play.Do("click End Day", "wait 1.2");
        Assert.Contains("scene: EndGame", play.Show());
        Assert.False(System.IO.File.Exists(save));
        Assert.Equal(0, SaveManager.saveInstance.GetCurrentSave());
        play.Do("wait 2", "click Go to Menu", "wait 1.1");
        Assert.Contains("scene: Main Menu", play.Show());
        Assert.Equal("Menu Theme", play.Get<AudioSource>("MusicSource").clip.name);
    }
}
