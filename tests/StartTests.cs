/*
 * Runs the program from launch through the Play harness and checks what a player sees at each
 * step. Timing comes from "wait" steps on the engine clock, so most tests first wait 11 seconds to
 * get past the logo into the main menu. Restart relaunches the program while keeping stored data,
 * which is how settings and saves are shown to last. Checks read the printed scene tree from Show
 * and live engine state such as Screen, Camera.main, AudioSource clips and AudioMixer floats.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using Xunit;

// The jobs of the start: logo, main menu, saves, the prologue, loading, settings, sound and hover.
public class StartTests : System.IDisposable
{
    readonly Play play = new Play();

    public void Dispose() { play.Dispose(); }

    /// <summary>
    /// Builds the path of a slot's file, Save{slot}.inc in the Saves folder under the harness data
    /// path.
    /// </summary>
    string SaveFile(int slot) { return Path.Combine(play.dataPath, "Saves", $"Save{slot}.inc"); }

    /// <summary>
    /// Reads the alpha of a named CanvasGroup, which the logo test samples over time.
    /// </summary>
    float Alpha(string name) { return play.Get<CanvasGroup>(name).alpha; }

    [Fact]
    public void LogoFadesThenMainMenuOpensWithTheSavedSettings()
    {
        Assert.Contains("scene: Logo Screen", play.Show());
        // At 1.5 seconds the logo is partway faded; by 6 it is fully gone and the text is partway
        // in.
        play.Do("wait 1.5");
        Assert.InRange(Alpha("Logo"), 0.01f, 0.99f);
        play.Do("wait 4.5");
        Assert.Equal(0, Alpha("Logo"));
        Assert.InRange(Alpha("Canvas/Text"), 0.01f, 1);
        // At 10 seconds the logo scene still shows, with a camera background whose red channel is
        // above 0; the main menu arrives by 10.6.
        play.Do("wait 4");
        Assert.Contains("scene: Logo Screen", play.Show());
        Assert.True(Camera.main.backgroundColor.r > 0);
        play.Do("wait 0.6");
        Assert.Contains("scene: Main Menu", play.Show());
        // Before any setting is stored, the program runs fullscreen at a width of 1920.
        Assert.True(Screen.fullScreen);
        Assert.Equal(1920, Screen.width);

        // Bloom off, windowed mode and resolution option 2 must come back after Restart as a
        // disabled Volume and a 1280 by 720 window.
        play.Do("click Settings", "set Bloom off", "set Fullscreen off", "set Resolution 2");
        play.Restart();
        Assert.False(Camera.main.GetComponent<Volume>().enabled);
        Assert.False(Screen.fullScreen);
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
    }

    [Fact]
    public void MenuPagesOpenAndGoBackAndQuitEndsTheProgram()
    {
        play.Do("wait 11");
        foreach ((string button, string page) in new[] { ("New Save", "Save 1 - Empty"), ("Load Save", "LoadSave/Back"), ("Settings", "Resolution"), ("About", "About/Text") })
        {
            play.Do("click " + button);
            Assert.Contains(page, play.Show());
            // While a page is open the main menu's Quit button is hidden; Back brings it back.
            Assert.DoesNotContain("Main/Quit", play.Show());
            play.Do("click Back");
            Assert.Contains("Main/Quit", play.Show());
        }
        Assert.False(play.host.Quit);
        play.Do("click Quit");
        Assert.True(play.host.Quit);
    }

    [Fact]
    public void AboutSealTurnsAndGrowsUnderTheMouse()
    {
        play.Do("wait 11", "click About", "mouse 100 100", "wait 1");
        Transform seal = Host.Find("Seal").transform;
        // Far from the seal it rests at scale 1.5; with the mouse near the screen's middle it
        // grows to 1.8 and tilts, and moving away returns it to 1.5 with no x rotation.
        Assert.Equal(1.5f, seal.localScale.x);
        play.Do("mouse 980 560", "wait 1");
        Assert.Equal(1.8f, seal.localScale.x, 2);
        Assert.Equal(new Vector3(10, -10, 0).ToString(), seal.localRotation.eulerAngles.ToString());
        play.Do("mouse 100 100", "wait 1");
        Assert.Equal(1.5f, seal.localScale.x, 2);
        Assert.Equal(0, seal.localRotation.eulerAngles.x);
    }

    [Fact]
    public void NewGameTypesThePromptsAndAcceptsOnlyAFittingName()
    {
        play.Do("wait 11", "click New Save", "click Save2/New", "wait 2.3");
        Assert.Contains("scene: NewGame", play.Show());
        string typed = play.Show("MainText");
        // After 2.3 seconds the prologue is only partly typed and the typing sound plays; Space
        // then shows the whole text.
        Assert.Contains("\"Feb", typed);
        Assert.DoesNotContain("shaking", typed);
        Assert.True(play.Get<AudioSource>("SfxSource").isPlaying);
        play.Do("key Space", "wait 5");
        Assert.Contains("February 2008.\\nThe markets are shaking.", play.Show("MainText"));
        play.Do("click MainText", "wait 1");
        Assert.Contains("shaking", play.Show("MainText"));
        // Three more Space presses with waits step through the rest of the prologue to the name
        // menu.
        for (int i = 0; i < 3; i++)
            play.Do("key Space", "wait 6");
        // A two-letter name, a long one and one already ending in " inc." all keep Start disabled.
        foreach (string name in new[] { "ab", "A very long company", "Acme inc." })
        {
            play.Do("type CompanyName " + name);
            Assert.Contains("[button, disabled] \"Start\"", play.Show("NameMenu"));
        }
        // The accepted name gets " inc." appended, and starting switches the music to the game
        // theme.
        play.Do("type CompanyName Acme", "click Start");
        play.WaitFor("scene: Game");
        Assert.Equal("Acme inc.", play.Game.companyName);
        Assert.Equal("Game Theme", play.Get<AudioSource>("MusicSource").clip.name);
        // After a restart the Load page lists slot 2 under the typed company name.
        play.Restart();
        play.Do("wait 11", "click Load Save");
        Assert.Contains("Save 2 - Acme inc.", play.Show());
    }

    [Fact]
    public void SlotsListCompaniesWithTheButtonsThatFit()
    {
        play.NewCompany("Globex", 2);
        play.Restart();
        play.Do("wait 11", "click New Save");
        string newPage = play.Show("NewSave");
        // An empty slot offers New; a filled one offers Override instead, and only filled slots
        // get a Load button.
        Assert.Contains("Save1/Name: \"Save 1 - Empty\"", newPage);
        Assert.Contains("Save1/New: [button]", newPage);
        Assert.Contains("Save2/Name: \"Save 2 - Globex inc.\"", newPage);
        Assert.Contains("Save2/Saved/Override: [button]", newPage);
        Assert.DoesNotContain("Save2/New", newPage);
        play.Do("click Back", "click Load Save");
        string loadPage = play.Show("LoadSave");
        Assert.Contains("Save2/Load: [button]", loadPage);
        Assert.DoesNotContain("Save1/Load", loadPage);
    }

    [Fact]
    public void OverrideAsksThenStartsANewGameInThatSlot()
    {
        play.NewCompany("Globex");
        play.Restart();
        // NewCompany with no slot number fills slot 1, which stays the current save after the
        // override is confirmed.
        play.Do("wait 11", "click New Save", "click Override");
        Assert.Contains("Confirm Override", play.Show("Confirm"));
        play.Do("click Yes");
        play.WaitFor("scene: NewGame");
        Assert.Equal(1, SaveManager.saveInstance.GetCurrentSave());
    }

    [Fact]
    public void DeleteAsksAndOnlyAYesRemovesTheSave()
    {
        play.NewCompany();
        play.Restart();
        play.Do("wait 11", "click New Save", "click Delete");
        Assert.Contains("Confirm Delete", play.Show("Confirm"));
        // No closes the prompt and keeps the file; only Yes deletes it, after which the slot reads
        // as empty again.
        play.Do("click No");
        Assert.DoesNotContain("Confirm", play.Show());
        Assert.True(File.Exists(SaveFile(1)));
        play.Do("click Delete", "click Yes");
        Assert.False(File.Exists(SaveFile(1)));
        play.Do("click New Save");
        Assert.Contains("Save 1 - Empty", play.Show());
    }

    [Fact]
    public void LoadBringsBackEverySavedValue()
    {
        play.NewCompany();
        play.Game.money = 54321;
        play.Game.day = 30;
        play.Game.month = 6;
        play.Game.workSessionsCompleted = 3;
        play.Game.coins[1].unitsBought = 7;
        play.Game.Employees.Add(new Employee { Name = "Eli Cook", occupation = Occupation.Janitor, level = 2 });
        SaveManager.saveInstance.SaveGame();
        play.Restart();
        play.Do("wait 11", "click Load Save", "click Save1/Load", "wait 2.5");
        // 2.5 seconds after the slot is chosen the loading screen still shows; the loaded values
        // are checked once the Game scene is up.
        Assert.Contains("Loading your company", play.Show());
        play.WaitFor("scene: Game");
        Assert.Equal((54321L, 30, 6, 3, 7), (play.Game.money, play.Game.day, play.Game.month, play.Game.workSessionsCompleted, play.Game.coins[1].unitsBought));
        Assert.Equal("Eli Cook", Assert.Single(play.Game.Employees).Name);
        play.Do("wait 3");
        // Three seconds later the date label shows the loaded day and month.
        Assert.Contains("\"30 June 2008\"", play.Show());
    }

    [Fact]
    public void SettingsApplyVolumesAndAreRememberedInsideThePauseMenu()
    {
        play.Do("wait 11", "click Settings", "set Master 0.5", "set Sfx 0");
        AudioMixer mixer = play.Get<MenuButtons>("Canvas").audioMixer;
        // The mixer gets -40 for Master at 0.5 and -80 for Sfx at 0; resolution option 1 is 1600
        // wide.
        Assert.True(mixer.GetFloat("MasterVolume", out float master) && master == -40);
        play.Do("set Resolution 1");
        Assert.Equal(1600, Screen.width);
        play.Restart();
        // After a restart the pause menu's settings panel shows the stored slider and dropdown
        // values, and the Sfx mixer value is applied again.
        play.NewCompany();
        play.Do("key Escape", "click Pause/Settings");
        string settings = play.Show("SettingsPanel");
        Assert.Contains("Master: [slider 0.50]", settings);
        Assert.Contains("Sfx: [slider 0.00]", settings);
        Assert.Contains("Resolution: [dropdown] \"1600x900 : 60\"", settings);
        Assert.True(mixer.GetFloat("SfxVolume", out float sfx) && sfx == -80);
        play.Do("set SettingsPanel/Bloom off");
        Assert.False(Camera.main.GetComponent<Volume>().enabled);
    }

    [Fact]
    public void MusicSwitchesAndPausingMuffles()
    {
        AudioSource music = play.Get<AudioSource>("MusicSource");
        Assert.Equal("Menu Theme", music.clip.name);
        play.Do("wait 11");
        AudioMixer mixer = play.Get<MenuButtons>("Canvas").audioMixer;
        play.NewCompany();
        Assert.Equal("Game Theme", music.clip.name);
        Assert.True(music.isPlaying);
        play.Do("key Escape");
        // Pausing stops time and muffles music with a low-pass cutoff of 400; unpausing restores
        // time scale 1 and a cutoff of 5000.
        Assert.Equal(0, Time.timeScale);
        Assert.True(mixer.GetFloat("LowPassCutoff", out float cutoff) && cutoff == 400);
        play.Do("key Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.True(mixer.GetFloat("LowPassCutoff", out cutoff) && cutoff == 5000);
        play.Do("click ManageTab", "click Info");
        // The Info click sound has finished within one second.
        Assert.True(play.Get<AudioSource>("SfxSource").isPlaying);
        play.Do("wait 1");
        Assert.False(play.Get<AudioSource>("SfxSource").isPlaying);
        play.Do("click HireInfo/Prompt/Close", "click End Day");
        // Ending the day muffles music too, until the events are done 4 seconds later.
        Assert.True(mixer.GetFloat("LowPassCutoff", out cutoff) && cutoff == 400);
        play.Do("wait 4");
        Assert.True(mixer.GetFloat("LowPassCutoff", out cutoff) && cutoff == 5000);
        play.Do("key Escape", "click Exit and Save");
        // Exit and Save switches back to the menu theme before the main menu scene arrives, and
        // the cutoff there is unmuffled.
        Assert.Equal("Menu Theme", music.clip.name);
        play.WaitFor("scene: Main Menu");
        Assert.True(mixer.GetFloat("LowPassCutoff", out cutoff) && cutoff == 5000);
    }

    [Fact]
    public void ScriptsStartBeforeTheFirstInputOfTheirScene()
    {
        // The hover at 10.48 seconds falls between the logo seen at 10 and the menu seen by 10.6,
        // so the button's hover script must be ready by the scene's first input.
        play.Do("wait 10.48", "hover New Save");
        Assert.Contains("\"> New Save\"", play.Show("Main"));
    }

    [Fact]
    public void HoverMarksButtonsAndTheSpinnerTurns()
    {
        play.Do("wait 11", "hover New Save");
        // Hovered menu buttons gain a "> " prefix and tab buttons an underline, both removed on
        // leave.
        Assert.Contains("\"> New Save\"", play.Show("Main"));
        play.Do("leave New Save");
        Assert.Contains("\"New Save\"", play.Show("Main"));
        play.NewCompany();
        play.Do("hover StatsTab");
        Assert.Contains("\"Stats\" {Underline}", play.Show("MenuBar"));
        play.Do("leave StatsTab");
        Assert.DoesNotContain("Underline", play.Show("StatsTab"));
        play.Do("key Escape", "click Exit and Save");
        string turns = "";
        for (int i = 0; i < 4; i++)
            turns += play.Do("wait 0.22") + play.Show("Spinner").Split('"')[1];
        Assert.Equal(4, new System.Collections.Generic.HashSet<char>(turns).Count);
        Assert.Subset(new System.Collections.Generic.HashSet<char>("|/-\\"), new System.Collections.Generic.HashSet<char>(turns));
    }
}
