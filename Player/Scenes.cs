// The game's scenes, as Unity would load them from its scene files: each builder creates the scene's objects
// and sets what its inspector held. Art and sound are blank placeholders.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

static partial class Scenes
{
    /// <summary>
    /// Maps scene names to their builders. A key is the name the scene is loaded by, which can
    /// differ from the method's name, as with AutoSave and EndGame.
    /// </summary>
    public static void Register()
    {
        Engine.sceneBuilders["Logo Screen"] = LogoScreen;
        Engine.sceneBuilders["Main Menu"] = MainMenu;
        Engine.sceneBuilders["NewGame"] = NewGame;
        Engine.sceneBuilders["LoadGame"] = LoadGame;
        Engine.sceneBuilders["AutoSave"] = AutoSaveScene;
        Engine.sceneBuilders["EndGame"] = EndGameScene;
        Engine.sceneBuilders["Game"] = Game;
        Engine.sceneBuilders["Events"] = Events;
    }

    static AudioClip Blank(string name, float seconds)
    {
        // Creates a mono clip at 44100 Hz with seconds × 44100 samples: 120 seconds gives
        // 5,292,000 samples and 0.1 seconds gives 4,410.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    /// <summary>
    /// Builds the logo scene: first the audio manager with its two sources and four blank clips,
    /// then the intro canvas.
    /// </summary>
    static void LogoScreen()
    {
        MainCamera();
        AudioManager audio = Obj("AudioManager").AddComponent<AudioManager>();
        AudioSource music = Add<AudioSource>("MusicSource", audio.gameObject);
        // Only the music source loops; the effects source keeps its defaults.
        music.loop = true;
        Set(audio, "musicSource", music);
        Set(audio, "sfxSource", Add<AudioSource>("SfxSource", audio.gameObject));
        Set(audio, "menuTrack", Blank("Menu Theme", 120));
        Set(audio, "gameTrack", Blank("Game Theme", 120));
        Set(audio, "buttonSound", Blank("Button", 0.1f));
        Set(audio, "typeSound", Blank("Type", 0.15f));
        // Fill runs after the sources and clips are set, so it only fills references that are
        // still null.
        Fill(audio);

        intro intro = Obj("Canvas").AddComponent<intro>();
        // Both intro panels start at alpha 0, so nothing shows until their alpha is raised.
        intro.logo = Panel("Logo", intro.gameObject, true, 0).GetComponent<CanvasGroup>();
        intro.logo.gameObject.AddComponent<Image>();
        Text("Label", intro.logo.gameObject, "[logo]");
        intro.text = Panel("Text", intro.gameObject, true, 0).GetComponent<CanvasGroup>();
        Text("Label", intro.text.gameObject, "A company tycoon");
        // This is read after MainCamera has created this scene's camera.
        intro.cameraGame = Camera.main;
    }

    static void MainMenu()
    {
        MainCamera();
        Obj("SaveManager").AddComponent<SaveManager>();
        MenuButtons menu = Obj("Canvas").AddComponent<MenuButtons>();
        // The Menus panel starts at alpha 0 and is the only entry in menu.menus.
        GameObject menus = Panel("Menus", menu.gameObject, true, 0);
        menu.menus = new[] { menus };

        menu.mainMenu = Obj("Main", menus);
        Text("Title", menu.mainMenu, "Company Tycoon");
        // The fifth argument is the call's argument and the sixth the hover style. This button
        // passes NewSave to GoToMenu and uses Hover1 and UnHover1. The Quit button passes null, so
        // its call takes no argument.
        Button("New Save", menu.mainMenu, "New Save", menu, "GoToMenu", "NewSave", "1");
        Button("Load Save", menu.mainMenu, "Load Save", menu, "GoToMenu", "LoadSave", "1");
        Button("Settings", menu.mainMenu, "Settings", menu, "GoToMenu", "Settings", "1");
        Button("About", menu.mainMenu, "About", menu, "GoToMenu", "About", "1");
        Button("Quit", menu.mainMenu, "Quit", menu, "Quit", null, "1");

        menu.newSave = Obj("NewSave", menus, false);
        menu.loadSave = Obj("LoadSave", menus, false);
        // Slots are numbered from 1 in names and calls but stored from 0. For example, slot 2
        // fills index 1 of each array, and its buttons pass 2.
        int saves = 3;
        menu.textNew = new TMP_Text[saves];
        menu.textLoad = new TMP_Text[saves];
        menu.buttonsNewCreate = new GameObject[saves];
        menu.buttonsNewLoaded = new GameObject[saves];
        menu.buttonsLoad = new GameObject[saves];
        menu.loadButtons = new Button[saves];
        for (int i = 1; i <= saves; i++)
        {
            GameObject slot = Obj("Save" + i, menu.newSave);
            menu.textNew[i - 1] = Text("Name", slot);
            menu.buttonsNewCreate[i - 1] = Button("New", slot, "New Game", menu, "CreateNewGame", i).gameObject;
            // The Saved holder groups the Override and Delete buttons under one object, which is
            // stored per slot.
            menu.buttonsNewLoaded[i - 1] = Obj("Saved", slot);
            Button("Override", menu.buttonsNewLoaded[i - 1], "Override", menu, "TryOverride", i);
            Button("Delete", menu.buttonsNewLoaded[i - 1], "Delete", menu, "TryDelete", i);

            slot = Obj("Save" + i, menu.loadSave);
            menu.textLoad[i - 1] = Text("Name", slot);
            menu.loadButtons[i - 1] = Button("Load", slot, "Load", menu, "LoadMenu", i);
            menu.buttonsLoad[i - 1] = menu.loadButtons[i - 1].gameObject;
        }
        // The Back buttons pass no hover style, so they use Hover and UnHover.
        Button("Back", menu.newSave, "Back", menu, "GoToMenu", "MainMenu");
        Button("Back", menu.loadSave, "Back", menu, "GoToMenu", "MainMenu");

        menu.optionsMenu = Obj("Settings", menus, false);
        Settings(menu.optionsMenu);
        Button("Back", menu.optionsMenu, "Back", menu, "GoToMenu", "MainMenu");

        menu.aboutMenu = Obj("About", menus, false);
        Text("Text", menu.aboutMenu, "A company tycoon: work, hire, invest and grow from a garage to a global headquarters.");
        // The seal effect sits on the About page and is given the camera, a seal transform scaled
        // 1.5 inside a position transform, and a blank material.
        QualitySealEffect seal = menu.aboutMenu.AddComponent<QualitySealEffect>();
        Set(seal, "cam", Camera.main);
        RectTransform sealPosition = (RectTransform)Obj("SealPosition", menu.aboutMenu).transform;
        RectTransform sealImage = (RectTransform)Obj("Seal", sealPosition.gameObject).transform;
        sealImage.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        Set(seal, "seal", sealImage);
        Set(seal, "sealPosition", sealPosition);
        Set(seal, "sealMaterial", new Material { name = "Seal" });
        Button("Back", menu.aboutMenu, "Back", menu, "GoToMenu", "MainMenu");

        // The fade cover starts inactive and at alpha 0. The confirm dialog starts inactive at
        // full alpha, with its title and message texts kept in that order.
        menu.panel = Cover(Panel("Fade", menu.gameObject, false, 0));
        menu.confirmPanel = Cover(Panel("Confirm", menu.gameObject, false));
        menu.textConfirm = new[] { Text("Title", menu.confirmPanel), Text("Message", menu.confirmPanel) };
        // The Yes button gets no click call here.
        menu.confirmButton = Button("Yes", menu.confirmPanel, "Yes");
        Button("No", menu.confirmPanel, "No", menu, "CloseConfirm");
        // Fill runs last, so the references set above are kept.
        Fill(menu);
    }

    // The settings page of the main menu and of the pause menu.
    static SettingsMenu Settings(GameObject parent)
    {
        // Adds the component to parent itself, so the main menu and the pause menu each get their
        // own settings component.
        SettingsMenu settings = parent.AddComponent<SettingsMenu>();
        Toggle bloom = Add<Toggle>("Bloom", parent);
        On(bloom.onValueChanged, settings, "ChangeBloom");
        Toggle fullscreen = Add<Toggle>("Fullscreen", parent);
        On(fullscreen.onValueChanged, settings, "ChangeFullscreen");
        Set(settings, "bloomToggle", bloom);
        Set(settings, "fullscreenToggle", fullscreen);
        // Each volume name gives a slider child, its call and its field; for example, Music
        // becomes ChangeMusic and musicSlider.
        foreach (string volume in new[] { "Master", "Music", "Sfx" })
        {
            Slider slider = Add<Slider>(volume, parent);
            On(slider.onValueChanged, settings, "Change" + volume);
            Set(settings, volume.ToLower() + "Slider", slider);
        }
        TMP_Dropdown resolution = Add<TMP_Dropdown>("Resolution", parent);
        On(resolution.onValueChanged, settings, "ChangeResolution");
        Set(settings, "dropdown", resolution);
        // Fill runs after the Set calls, so it keeps their values; the settings component is then
        // returned.
        return Fill(settings);
    }

    /// <summary>
    /// Builds the new-game scene: the prologue story panel, the hidden company-name menu, the
    /// hidden creating screen and a hidden fade cover.
    /// </summary>
    static void NewGame()
    {
        MainCamera();
        Inspector data = Data();
        Manager(data);
        PrologueMenu prologue = Obj("Canvas").AddComponent<PrologueMenu>();
        GameObject story = Panel("Prologue", prologue.gameObject);
        GameObject nameMenu = Panel("NameMenu", prologue.gameObject, false);
        TMP_Text main = Text("MainText", story);
        main.gameObject.AddComponent<CanvasGroup>();
        TMP_Text next = Text("Continue", story, "Press any key to continue");
        // The continue prompt starts at alpha 0.
        next.gameObject.AddComponent<CanvasGroup>().alpha = 0;
        Text("Title", nameMenu, "Name your company (3 to 15 characters)");
        // The name field calls CheckInput on every change.
        TMP_InputField name = Field("CompanyName", nameMenu, "Company name", prologue, null, "CheckInput");
        Button start = Button("Start", nameMenu, "Start", prologue, "StartGame");
        GameObject creating = Panel("Creating", prologue.gameObject, false);
        Text("Text", creating, "Registering your company...");
        Set(prologue, "prompts", data.prompts);
        Set(prologue, "mainText", main);
        Set(prologue, "continueText", next);
        Set(prologue, "offset", 10);
        // menus keeps the order story, name menu, creating, fade.
        Set(prologue, "menus", new[] { story, nameMenu, creating, Cover(Panel("Fade", prologue.gameObject, false, 0)) });
        Set(prologue, "inputField", name);
        Set(prologue, "button", start);
    }

    static TMP_Text Spinner(GameObject parent)
    {
        TMP_Text spinner = Text("Spinner", parent);
        // The animation component is added to the spinner's own object and pointed at that same
        // text.
        Set(spinner.gameObject.AddComponent<LoadingTextAnimation>(), "loadingText", spinner);
        return spinner;
    }

    static void LoadGame()
    {
        MainCamera();
        Manager(Data());
        LoadMenu load = Obj("Canvas").AddComponent<LoadMenu>();
        // Both panels are active at alpha 0, and menus keeps the order loading, loaded.
        GameObject loading = Panel("Loading", load.gameObject, true, 0);
        Text("Text", loading, "Loading your company");
        Spinner(loading);
        GameObject loaded = Panel("Loaded", load.gameObject, true, 0);
        Text("Text", loaded, "Company loaded");
        Set(load, "menus", new[] { loading, loaded });
    }

    static void AutoSaveScene()
    {
        MainCamera();
        AutoSave save = Obj("Canvas").AddComponent<AutoSave>();
        // The saving panel starts at alpha 0, and its CanvasGroup is what AutoSave holds.
        GameObject panel = Panel("Saving", save.gameObject, true, 0);
        Text("Text", panel, "Saving your company");
        Spinner(panel);
        Set(save, "panel", panel.GetComponent<CanvasGroup>());
    }

    static void EndGameScene()
    {
        MainCamera();
        EndGame end = Obj("Canvas").AddComponent<EndGame>();
        Text("Title", end.gameObject, "Game Over");
        Text("Text", end.gameObject, "Your company ran out of money and went bankrupt.");
        Button("Go to Menu", end.gameObject, "Go to Menu", end, "GoToMenu");
        // The fade panel is created last, active and at full alpha, so it draws over the title,
        // text and button, and its image blocks clicks to them.
        Set(end, "panel", Cover(Panel("Fade", end.gameObject)).GetComponent<CanvasGroup>());
    }
}
