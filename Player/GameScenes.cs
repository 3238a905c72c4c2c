// The "Game" and "Events" scenes, as Unity would load them from their scene files.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

static partial class Scenes
{
    /// <summary>
    /// Creates one text per name under parent, in the given order, so texts[i] is the child named
    /// names[i]. With no names the array is empty. The stats page takes eleven texts this way and
    /// the stock info panel seven.
    /// </summary>
    static TMP_Text[] Texts(GameObject parent, params string[] names)
    {
        TMP_Text[] texts = new TMP_Text[names.Length];
        for (int i = 0; i < names.Length; i++)
            texts[i] = Text(names[i], parent);
        return texts;
    }

    /// <summary>
    /// Builds the sort dropdown and the ascending toggle used by both the hiring and staff pages.
    /// Both controls call methods on menu by name, so menu's type needs methods named SortEmployees
    /// and AscendingList. The options are added as Occupation, Level, Salary, so the dropdown's
    /// values 0, 1 and 2 stand for them in that order. Only the dropdown is returned; the toggle is
    /// reached only through its listener.
    /// </summary>
    static TMP_Dropdown SortControls(GameObject parent, Component menu)
    {
        TMP_Dropdown sort = Add<TMP_Dropdown>("Sort", parent);
        sort.options.AddRange(new[] { "Occupation", "Level", "Salary" });
        On(sort.onValueChanged, menu, "SortEmployees");
        On(Add<Toggle>("Ascending", parent).onValueChanged, menu, "AscendingList");
        return sort;
    }

    /// <summary>
    /// Builds the Game scene top-down: camera, inspector data, the GameManager, a hidden prefab
    /// holder, then the canvas whose GameButtons component receives the menu bar, the four main
    /// menus and the overlay panels. Later blocks read arrays filled by earlier ones, so the blocks
    /// must keep this order.
    /// </summary>
    static void Game()
    {
        MainCamera();
        Inspector data = Data();
        Manager(data);
        // The prefab holder is created inactive, so the row templates parented to it (candidate,
        // employee and ticker text) stay hidden.
        GameObject prefabs = Obj("Prefabs", null, false);
        GameButtons game = Obj("Canvas").AddComponent<GameButtons>();

        game.gameMenuBar = Obj("MenuBar", game.gameObject);
        GameObject wallet = Obj("Wallet", game.gameMenuBar);
        // Pointer enter calls changeMoneyAndDateText with 1 and pointer exit calls it with 0. Both
        // are boxed ints rather than null, so each is passed as an argument.
        Hover(wallet, game, "changeMoneyAndDateText", "changeMoneyAndDateText", 1, 0);
        game.moneyTextBar = Text("Money", wallet).gameObject;
        game.dateTextBar = Text("Date", wallet).gameObject;
        // One array drives both the tab buttons and the menu objects, so buttonBar[i] and
        // gameMenus[i] share an index. For example, the Invest tab passes 2 to ChangeMenu, and
        // gameMenus[2] is the Invest menu. The code below relies on this order: Stats 0, Manage 1,
        // Invest 2, Gamble 3.
        string[] tabs = { "Stats", "Manage", "Invest", "Gamble" };
        game.buttonBar = new Button[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
            game.buttonBar[i] = Button(tabs[i] + "Tab", game.gameMenuBar, tabs[i], game, "ChangeMenu", i);
        // Only the Start Work button's object is kept on GameButtons; End Day is reachable only
        // through its click call.
        game.startSesButton = Button("Start Work", game.gameMenuBar, "Start Work", game, "StartWork").gameObject;
        Button("End Day", game.gameMenuBar, "End Day", game, "EndDay");

        GameObject menus = Obj("Menus", game.gameObject);
        game.gameMenus = new GameObject[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
            game.gameMenus[i] = Obj(tabs[i], menus, false);

        StatsManager stats = game.gameMenus[0].AddComponent<StatsManager>();
        // The eleven names give eleven texts in this order, and statsText keeps them by index.
        Set(stats, "statsText", Texts(stats.gameObject, "Company", "Date", "Total", "Wallet", "Assets", "WorkSpace", "Employees", "Software", "Hardware", "Janitors", "Sessions"));
        Set(stats, "gameButtons", game);

        // The tab labels and the menu object names are paired by index, so the Hire tab opens the
        // object named Hiring. Both arrays must keep the same length.
        string[] manageTabs = { "Hire", "Staff", "WorkSpaces" }, manageMenus = { "Hiring", "Staff", "WorkSpaces" };
        game.buttonManageBar = new Button[manageTabs.Length];
        game.manageMenus = new GameObject[manageTabs.Length];
        for (int i = 0; i < manageTabs.Length; i++)
        {
            // The tabs and menus are children of the Manage menu, so they are hidden whenever that
            // menu is inactive.
            game.buttonManageBar[i] = Button(manageTabs[i] + "Tab", game.gameMenus[1], manageTabs[i], game, "ChangeManageMenu", i);
            game.manageMenus[i] = Obj(manageMenus[i], game.gameMenus[1], false);
        }
        // Each page builder receives an object already made above: the manage pages take
        // manageMenus 0 to 2, and invest and gamble take gameMenus 2 and 3.
        HireMenuObjects(game.manageMenus[0], prefabs);
        StaffObjects(game, game.manageMenus[1], prefabs);
        WorkSpaceObjects(game, game.manageMenus[2], data.WorkSpaces);
        InvestObjects(game.gameMenus[2], prefabs, data);
        GambleObjects(game.gameMenus[3]);

        // The fade, the date banner and the work and pause panels are created after the menus, so
        // as later siblings they draw above them.
        Image fade = Add<Image>("Fade", game.gameObject);
        // The CanvasGroup sits on the fade image's own object and is stored as gamePanel.
        game.gamePanel = fade.gameObject.AddComponent<CanvasGroup>();
        game.dateStartUpBar = Obj("DateBanner", game.gameObject);
        game.dateTextStartUp = Text("Date", game.dateStartUpBar);
        game.workSesPanel = WorkObjects(game);
        game.pausePanel = PauseObjects(game);
    }

    /// <summary>
    /// Builds the work-session overlay as a hidden panel. It holds the progress text, the quit
    /// flow, the finish screen and four hidden mini-games, each pointing back to the WorkSession
    /// component. Returns the CanvasGroup that Panel added, which Game stores as workSesPanel.
    /// </summary>
    static CanvasGroup WorkObjects(GameButtons game)
    {
        GameObject panel = Panel("WorkSession", game.gameObject, false);
        panel.AddComponent<Image>();
        WorkSession work = panel.AddComponent<WorkSession>();
        work.gameButtons = game;
        work.progress = Text("Progress", panel);
        work.quitButton = Button("Quit", panel, "Quit", work, "TryExitSes").gameObject;
        // The exit prompt is active but sits inside an inactive holder, so it stays hidden until
        // exitMenuPanel is activated.
        work.exitMenuPanel = Obj("ExitMenu", panel, false);
        work.exitMenu = Obj("Prompt", work.exitMenuPanel);
        Text("Text", work.exitMenu, "Leave the work session? Its progress will be lost.");
        Button("Yes", work.exitMenu, "Yes", work, "ExitSes");
        Button("No", work.exitMenu, "No", work, "DontExit");
        work.finishMenu = Panel("Finish", panel, false);
        Text("Text", work.finishMenu, "Work session complete");
        work.moneyMadeText = Text("Money", work.finishMenu);
        Button("Continue", work.finishMenu, "Continue", work, "Continue");

        MiniGameMath math = Obj("MathGame", panel, false).AddComponent<MiniGameMath>();
        math.workSession = work;
        // Each mini-game's answer field calls its check method when editing ends, not on each
        // keystroke.
        math.mathInputField = Field("Answer", math.gameObject, "Answer", math, "CheckSolution");
        MiniGameWord word = Obj("WordGame", panel, false).AddComponent<MiniGameWord>();
        word.workSession = work;
        word.wordInputField = Field("Answer", word.gameObject, "Type the word", word, "CheckWord");
        MiniGameGuess guess = Obj("GuessGame", panel, false).AddComponent<MiniGameGuess>();
        guess.workSession = work;
        guess.SolutionField = Field("Answer", guess.gameObject, "Guess 1 - 1000", guess, "CheckSolution");
        MiniGameLine line = Obj("LineGame", panel, false).AddComponent<MiniGameLine>();
        line.workSession = work;
        Text("Text", line.gameObject, "Press Space when the line is on the red part");
        // Fill runs after workSession and the fields are set, so it keeps them and only adds
        // children for references that are still null. miniGames holds the game objects in the
        // order math, word, guess, line.
        work.miniGames = new[] { Fill(math).gameObject, Fill(word).gameObject, Fill(guess).gameObject, Fill(line).gameObject };
        return panel.GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Builds the pause overlay inactive, with Cover's image so that while shown it blocks pointer
    /// input to the game behind it. The component is stored on GameButtons.pauseMenu and also in
    /// the local that the button calls use.
    /// </summary>
    static GameObject PauseObjects(GameButtons game)
    {
        GameObject panel = Cover(Obj("Pause", game.gameObject, false));
        PauseMenu pause = game.pauseMenu = panel.AddComponent<PauseMenu>();
        Text("Title", panel, "Paused");
        Button("Resume", panel, "Resume", pause, "CloseMenu");
        Button("Settings", panel, "Settings", pause, "OpenSettings");
        Button("Exit and Save", panel, "Exit and Save", pause, "ExitAndSave");
        // The settings page is a hidden child of the pause panel. It reuses the same Settings
        // builder as the main menu and adds its own Back button.
        GameObject settings = Obj("SettingsPanel", panel, false);
        Settings(settings);
        Button("Back", settings, "Back", pause, "CloseSettings");
        // The exit screen is inactive, while its Saving and Saved panels are active at alpha 0.
        // Activating the exit screen therefore shows nothing until their alpha is raised.
        GameObject exit = Obj("ExitScreen", panel, false);
        GameObject saving = Panel("Saving", exit, true, 0);
        Text("Text", saving, "Saving your company");
        Spinner(saving);
        GameObject saved = Panel("Saved", exit, true, 0);
        Text("Text", saved, "Saved. See you soon.");
        Set(pause, "settingsPanel", settings);
        // The menus array keeps the order saving, saved, exit screen.
        Set(pause, "menus", new[] { saving, saved, exit });
        return panel;
    }

    /// <summary>
    /// Builds the hiring page. It has a candidate row template under the hidden prefab holder, the
    /// sort controls, a content holder for rows, and two hidden covering dialogs: one confirms a
    /// hire and one shows a candidate's details.
    /// </summary>
    static void HireMenuObjects(GameObject parent, GameObject prefabs)
    {
        HireMenu hire = parent.AddComponent<HireMenu>();
        HireTabSquare tab = Obj("Candidate", prefabs).AddComponent<HireTabSquare>();
        // The row's Hire and Info buttons get only a label and hover animation here, with no click
        // call; the dialog's Yes button is the same.
        tab.hire = Button("Hire", tab.gameObject, "Hire");
        tab.more = Button("Info", tab.gameObject, "Info");
        // Fill adds children for the template's remaining null references after hire and more are
        // set.
        hire.employeeTabHire = Fill(tab).gameObject;
        hire.dropdown = SortControls(parent, hire);
        hire.contentTab = Obj("Content", parent);
        hire.confirmMenu = Cover(Obj("HireConfirm", parent, false));
        hire.confirmPrompt = Obj("Prompt", hire.confirmMenu);
        hire.confirmTitle = Text("Title", hire.confirmPrompt);
        hire.hireConfirm = Button("Yes", hire.confirmPrompt, "Yes");
        hire.declineConfirm = Button("No", hire.confirmPrompt, "No", hire, "DeclineHire");
        hire.HireInfoPanel = Cover(Panel("HireInfo", parent, false));
        hire.HireInfoPrompt = Obj("Prompt", hire.HireInfoPanel);
        hire.HireInfoName = Text("Name", hire.HireInfoPrompt).gameObject;
        hire.HireInfoOccupation = Text("Occupation", hire.HireInfoPrompt).gameObject;
        hire.HireInfoLevel = Text("Level", hire.HireInfoPrompt).gameObject;
        hire.HireInfoSalary = Text("Salary", hire.HireInfoPrompt).gameObject;
        Button("Close", hire.HireInfoPrompt, "Close", hire, "CloseHireInfo");
    }

    /// <summary>
    /// Builds the staff page in the same way as the hiring page, adding paging controls and the
    /// per-employee dialogs held by ManageInfoPanels.
    /// </summary>
    static void StaffObjects(GameButtons game, GameObject parent, GameObject prefabs)
    {
        ManageEmployeesMenu staff = parent.AddComponent<ManageEmployeesMenu>();
        ManageTabSquare tab = Obj("Employee", prefabs).AddComponent<ManageTabSquare>();
        tab.manage = Button("Open", tab.gameObject, "Manage");
        staff.employeeTabHire = Fill(tab).gameObject;
        staff.employeeTitleText = Text("Title", parent);
        staff.dropdown = SortControls(parent, staff);
        // The page field calls GoToPage when editing ends. Its placeholder starts empty, and its
        // text is stored so it can be written later.
        staff.pageInputText = Field("Page", parent, "", staff, "GoToPage");
        // This cast holds because Field always assigns the TMP_Text it creates as the placeholder.
        staff.pageInputPlaceholderText = (TMP_Text)staff.pageInputText.placeholder;
        Button("Previous", parent, "Previous", staff, "PrevPage");
        Button("Next", parent, "Next", staff, "NextPage");
        staff.contentTab = Obj("Content", parent);

        // ManageInfo is a child of the canvas rather than of the Staff page, so its objects are
        // not hidden along with the Manage menu.
        ManageInfoPanels info = Obj("ManageInfo", game.gameObject).AddComponent<ManageInfoPanels>();
        info.manageEmployeesMenu = staff;
        info.gameButtons = game;
        // The background and the raise and fire panels carry Cover's image, which blocks clicks to
        // whatever lies behind them.
        info.managePanelBackground = Cover(Panel("Background", info.gameObject));
        info.managePanel = Obj("Panel", info.gameObject);
        info.mainNameText = Text("Name", info.managePanel);
        info.mainOccupationText = Text("Occupation", info.managePanel);
        info.mainLevelText = Text("Level", info.managePanel);
        info.mainSalaryText = Text("Salary", info.managePanel);
        info.mainDaysText = Text("Days", info.managePanel);
        info.raiseButtonMain = Button("Raise", info.managePanel, "Raise", info, "OpenRaiseMenu");
        Button("Fire", info.managePanel, "Fire", info, "OpenFireMenu");
        Button("Close", info.managePanel, "Close", info, "CloseManagePanel");
        info.raisePanel = Cover(Obj("RaisePanel", info.gameObject));
        info.raiseTitle = Text("Title", info.raisePanel);
        info.raiseContent = Text("Content", info.raisePanel);
        info.raiseButton = Button("Yes", info.raisePanel, "Yes");
        Button("No", info.raisePanel, "No", info, "CloseRaiseMenu");
        info.firePanel = Cover(Obj("FirePanel", info.gameObject));
        info.fireTitle = Text("Title", info.firePanel);
        info.fireButton = Button("Yes", info.firePanel, "Yes");
        Button("No", info.firePanel, "No", info, "CloseFireMenu");
    }

    /// <summary>
    /// Builds the workspace page: texts for the current workspace, Previous and Next buttons, and a
    /// two-step purchase confirmation.
    /// </summary>
    static void WorkSpaceObjects(GameButtons game, GameObject parent, WorkSpaceSO[] workSpaces)
    {
        WorkSpaceMenu spaces = parent.AddComponent<WorkSpaceMenu>();
        spaces.workSpaces = workSpaces;
        spaces.gameButtons = game;
        spaces.title = Text("Name", parent).gameObject;
        spaces.description = Text("Description", parent).gameObject;
        // Creates four characteristic texts in the order Capacity, Rent, LandPrice, Electricity.
        spaces.characteristics = new[] { "Capacity", "Rent", "LandPrice", "Electricity" }.Select(n => Text(n, parent).gameObject).ToArray();
        spaces.buyButton = Button("Buy", parent, "Buy").gameObject;
        // alphaPanels gets one new CanvasGroup for each of seven objects, in this order: title,
        // description, the four characteristics, then the buy button.
        spaces.alphaPanels = new[] { spaces.title, spaces.description }.Concat(spaces.characteristics).Append(spaces.buyButton).Select(o => o.AddComponent<CanvasGroup>()).ToArray();
        foreach (string direction in new[] { "Previous", "Next" })
        {
            // Each direction button gets two click calls: Next or Prev first, then ChangeSpace.
            // For the Previous button the method name is shortened to Prev.
            Button button = Button(direction, parent, direction, spaces, direction == "Next" ? "Next" : "Prev");
            On(button.onClick, spaces, "ChangeSpace");
        }
        // The confirmation holder is inactive, and the second panel is a hidden child of the
        // first, so step two can only show inside step one.
        spaces.confirmEmpty = Obj("Confirm", parent, false);
        spaces.confirmPanelBackground = Cover(Panel("Background", spaces.confirmEmpty));
        spaces.confirmPanel = Obj("Panel", spaces.confirmEmpty);
        Text("Text", spaces.confirmPanel, "Buy this workspace? The day ends when you move.");
        // The first Confirm button starts with an empty label. The stored TMP_Text is the label
        // child that Button created, ready to be written later.
        spaces.button1Text = Button("Confirm", spaces.confirmPanel, "", spaces, "ActivateConfirm2").GetComponentInChildren<TMP_Text>();
        Button("Cancel", spaces.confirmPanel, "Cancel", spaces, "CloseConfirm");
        spaces.confirmPanel2 = Obj("Panel2", spaces.confirmPanel, false);
        Text("Text", spaces.confirmPanel2, "Are you sure? This can't be undone.");
        // The second Confirm button has no click call here; its object and its label text are
        // stored instead.
        spaces.button2 = Button("Confirm", spaces.confirmPanel2, "").gameObject;
        spaces.button2Text = spaces.button2.GetComponentInChildren<TMP_Text>();
        Button("Cancel", spaces.confirmPanel2, "Cancel", spaces, "CloseConfirm");
    }

    /// <summary>
    /// Builds the invest page. Button i opens panel i through ActivatePanel, and each panel's Close
    /// button passes the same i to DeactivatePanel. The panels are built hidden: index 0 is Bank, 1
    /// is Crypto and 2 is Stocks, matching the three builders below.
    /// </summary>
    static void InvestObjects(GameObject parent, GameObject prefabs, Inspector data)
    {
        InvestManager invest = parent.AddComponent<InvestManager>();
        string[] names = { "Bank", "Crypto", "Stocks" };
        GameObject[] panels = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            Button(names[i], parent, names[i], invest, "ActivatePanel", i);
            panels[i] = Panel(names[i] + "Panel", parent, false);
            Button("Close", panels[i], "Close", invest, "DeactivatePanel", i);
        }
        Set(invest, "panels", panels);
        BankObjects(panels[0]);
        CryptoObjects(panels[1], data.coins);
        StockObjects(panels[2], prefabs, data.companies);
    }

    static void BankObjects(GameObject parent)
    {
        BankManager bank = parent.AddComponent<BankManager>();
        // The panel order fixes the ActivatePanel arguments: 0 Main (the only active one), 1
        // Deposit, 2 Withdraw, 3 Info, 4 Result.
        GameObject[] panels = { Obj("Main", parent), Obj("Deposit", parent, false), Obj("Withdraw", parent, false), Obj("Info", parent, false), Obj("Result", parent, false) };
        Set(bank, "panels", panels);
        Button("Deposit", panels[0], "Deposit", bank, "ActivatePanel", 1);
        Button("Withdraw", panels[0], "Withdraw", bank, "ActivatePanel", 2);
        Button("Info", panels[0], "How it works", bank, "ActivatePanel", 3);
        // The deposit field is given a target but no method names, so it has no listeners.
        TMP_InputField deposit = Field("Amount", panels[1], "", bank);
        Set(bank, "depositField", deposit);
        Set(bank, "depositFieldPlaceholderText", deposit.placeholder);
        Button("Confirm", panels[1], "Deposit", bank, "DepositMoney");
        // The withdraw field calls UpdateInHandText on every change, not only when editing ends.
        TMP_InputField withdraw = Field("Amount", panels[2], "", bank, null, "UpdateInHandText");
        Set(bank, "withdrawField", withdraw);
        Set(bank, "withdrawFieldPlaceholderText", withdraw.placeholder);
        Set(bank, "inHandWithdrawText", Text("InHand", panels[2], "In hand :"));
        Button("Confirm", panels[2], "Withdraw", bank, "WithdrawMoney");
        Text("Text", panels[3], "Deposits pay a 5% fee and withdrawals 15%. Every 14 days the deposit grows or shrinks; 500 must stay in the account.");
        Set(bank, "transactionTypeResultText", Text("Type", panels[4]));
        Set(bank, "balanceResultText", Text("Balance", panels[4]));
        // Every panel except Main gets a Back button that passes 0, which returns to Main.
        foreach (GameObject panel in panels.Skip(1))
            Button("Back", panel, "Back", bank, "ActivatePanel", 0);
        // Fill comes last, so the panels, fields and texts set above are kept.
        Fill(bank);
    }

    /// <summary>
    /// Builds exactly four coin rows. coins must hold at least four entries or coins[i] throws, and
    /// any entries past the fourth get no row.
    /// </summary>
    static void CryptoObjects(GameObject parent, CryptoCoin[] coins)
    {
        CryptoManager crypto = parent.AddComponent<CryptoManager>();
        GameObject selection = Obj("Coins", parent);
        selection.AddComponent<VerticalLayoutGroup>();
        ((RectTransform)selection.transform).sizeDelta = new Vector2(400, 900);
        Set(crypto, "coinSelection", selection);
        // The four row arrays share the row index.
        TMP_Text[] prices = new TMP_Text[4], worths = new TMP_Text[4], changes = new TMP_Text[4];
        Button[] buttons = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject coin = Obj("Coin" + (i + 1), selection);
            // Each Select button is labelled with the coin's name and passes its row index. For
            // the first row the boxed 0 is not null, so it is still sent.
            buttons[i] = Button("Select", coin, coins[i].name, crypto, "SetMainText", i);
            prices[i] = Text("Price", coin);
            worths[i] = Text("Worth", coin);
            changes[i] = Text("Change", coin);
        }
        Set(crypto, "currentPriceSide", prices);
        Set(crypto, "yourWorthSide", worths);
        Set(crypto, "lastChangeSide", changes);
        Set(crypto, "sideButtons", buttons);
        TradeControls(parent, crypto, "BuyCoins", "SellCoins");
        Fill(crypto);
    }

    // The amount field and the buy and sell buttons of the crypto and stock panels.
    static void TradeControls(GameObject parent, Component manager, string buy, string sell)
    {
        // The amount field calls CheckSellAndBuy on every change and has no end-edit call. The buy
        // and sell method names come from the caller, so the crypto and stock pages share these
        // controls.
        TMP_InputField amount = Field("Amount", parent, "", manager, null, "CheckSellAndBuy");
        Set(manager, "inputField", amount);
        Set(manager, "inputFieldPlaceholderText", amount.placeholder);
        Set(manager, "buyButton", Button("Buy", parent, "Buy", manager, buy));
        Set(manager, "sellButton", Button("Sell", parent, "Sell", manager, sell));
    }

    /// <summary>
    /// Builds the stocks page with one row per company, unlike the fixed four crypto rows, so an
    /// empty array gives no rows.
    /// </summary>
    static void StockObjects(GameObject parent, GameObject prefabs, StockCompany[] companies)
    {
        StockManager stocks = parent.AddComponent<StockManager>();
        ((RectTransform)parent.transform).sizeDelta = new Vector2(1920, 1000);
        int count = companies.Length;
        GameObject side = Obj("Companies", parent);
        TMP_Text[] titles = new TMP_Text[count], shorts = new TMP_Text[count], prices = new TMP_Text[count];
        Button[] buttons = new Button[count];
        for (int i = 0; i < count; i++)
        {
            GameObject company = Obj("Company" + (i + 1), side);
            titles[i] = Text("Name", company);
            shorts[i] = Text("Short", company);
            prices[i] = Text("Price", company);
            // Each Select button has two click calls, both given the row index:
            // AnimateAndSetMainText first, then DisableButton.
            buttons[i] = Button("Select", company, "Select", stocks, "AnimateAndSetMainText", i);
            On(buttons[i].onClick, stocks, "DisableButton", i);
        }
        Set(stocks, "companyTitleSide", titles);
        Set(stocks, "companyShortSide", shorts);
        Set(stocks, "stockPriceSide", prices);
        Set(stocks, "buttonsSide", buttons);
        GameObject info = Obj("CompanyInfo", parent);
        // Creates seven info texts in the order Name, Description, Price, Units, Worth, Change,
        // Money.
        TMP_Text[] main = Texts(info, "Name", "Description", "Price", "Units", "Worth", "Change", "Money");
        Set(stocks, "companyInfoTextMain", main);
        // Each info text gets its own CanvasGroup, and companyInfoMain holds their objects in the
        // same order as companyInfoTextMain.
        Set(stocks, "companyInfoMain", main.Select(t => t.gameObject.AddComponent<CanvasGroup>().gameObject).ToArray());
        Set(stocks, "companyInfoPanel", info);
        // The ticker text is a template under the hidden prefab holder; the visible ticker row is
        // the Ticker object made below.
        Set(stocks, "companyTitleTopText", Text("TickerText", prefabs).gameObject);
        Set(stocks, "titlesTopParent", Obj("Ticker", parent));
        Set(stocks, "speed", 150);
        Set(stocks, "logoAnimator", Add<Animator>("Logo", parent));
        // The trade controls sit inside the company info panel rather than on the page itself.
        TradeControls(info, stocks, "BuyUnits", "SellUnits");
        Fill(stocks);
    }

    /// <summary>
    /// Builds the gambling page: a bet field, a Play button, a hidden spin panel with three 7
    /// texts, and a hidden result panel.
    /// </summary>
    static void GambleObjects(GameObject parent)
    {
        GambleManager gamble = parent.AddComponent<GambleManager>();
        Set(gamble, "titleText", Text("Title", parent, "Lucky Sevens"));
        // The bet field has no target or listeners; it is only handed to the component as
        // inputBetText.
        TMP_InputField bet = Field("Bet", parent, "Enter Bet\n(min 100)");
        Set(gamble, "inputBetText", bet);
        Set(gamble, "inputBetTextPlaceholder", bet.placeholder);
        Button("Play", parent, "Bet", gamble, "BetMoney");
        GameObject spin = Panel("Spin", parent, false);
        Set(gamble, "animatePanel", spin.GetComponent<CanvasGroup>());
        // Three texts showing "7", stored by their RectTransforms in the order Seven1, Seven2,
        // Seven3.
        Set(gamble, "sevens", new[] { "Seven1", "Seven2", "Seven3" }.Select(n => (RectTransform)Text(n, spin, "7").transform).ToArray());
        GameObject result = Obj("Result", parent, false);
        Set(gamble, "resultPanel", result);
        Set(gamble, "rarityResultText", Text("Rarity", result));
        Set(gamble, "timesBetResultText", Text("Times", result));
        Set(gamble, "outcomeResultText", Text("Outcome", result));
        // The Bet Again button's label starts empty, and its text component is what gets stored.
        Set(gamble, "betAgainResultText", Button("Bet Again", result, "", gamble, "ReBet").GetComponentInChildren<TMP_Text>());
        Button("Back", result, "Back", gamble, "ReturnToMenu");
        Fill(gamble);
    }

    /// <summary>
    /// Builds the Events scene: the quit and upgrade notices, then the bills and revenue panels,
    /// each with a covering title image.
    /// </summary>
    static void Events()
    {
        MainCamera();
        EventsManager events = Obj("Canvas").AddComponent<EventsManager>();
        GameObject quit = Obj("Quit", events.gameObject);
        Text("Title", quit, "An employee quit");
        Set(events, "quitText", Text("Text", quit));
        Button("Next", quit, "Next", events, "NextEmpQuit");
        GameObject upgrade = Obj("Upgrade", events.gameObject);
        Text("Title", upgrade, "An employee levelled up");
        Set(events, "upgradeText", Text("Text", upgrade));
        Button("Next", upgrade, "Next", events, "NextEmpUpgrade");
        GameObject bills = Panel("Bills", events.gameObject);
        GameObject pay = Panel("Revenue", events.gameObject);
        // eventPanels keeps the order quit, upgrade, bills, revenue; billPanel and payPanel also
        // hold the last two directly.
        Set(events, "eventPanels", new[] { quit, upgrade, bills, pay });
        Set(events, "billPanel", bills);
        Set(events, "payPanel", pay);
        // Each child is named by removing the suffix from the field name: salaryBillsText gets a
        // child named salary, and totalBillsText one named total.
        foreach (string field in new[] { "salaryBillsText", "electricityBillsText", "rentBillsText", "totalBillsText", "finalBillsText" })
            Set(events, field, Text(field.Replace("BillsText", ""), bills));
        // The same rule applies with PayText: employeeRevPayText gets a child named employeeRev.
        foreach (string field in new[] { "employeeRevPayText", "cleanPayText", "balancePayText", "totalPayText", "finalPayText" })
            Set(events, field, Text(field.Replace("PayText", ""), pay));
        // Both Next buttons call AnimateOutro, passing 0 from the bills panel and 1 from the
        // revenue panel.
        Button("Next", bills, "Next", events, "AnimateOutro", 0);
        Button("Next", pay, "Next", events, "AnimateOutro", 1);
        // Each title image is made after its panel's texts and button, so as the last child it
        // draws over them. While shown, Cover's image blocks clicks to them.
        GameObject billsImage = Cover(Panel("BillsImage", bills));
        Text("Text", billsImage, "Bills");
        GameObject payImage = Cover(Panel("RevenueImage", pay));
        Text("Text", payImage, "Revenue");
        Set(events, "imageBills", billsImage);
        Set(events, "imagePay", payImage);
    }
}
