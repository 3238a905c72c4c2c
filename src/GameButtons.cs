/*
 * Drives the main game screen's UI. Start sends a negative balance to the end scene, plays the
 * opening date banner and fade, and selects the first tab of each menu. Update toggles the pause
 * panel on Escape, and the public methods switch tabs, swap the money and date labels, open and
 * close the work-session panel and end the day. Panels are shown and hidden by fading their
 * CanvasGroups and switching raycast blocking, so a panel only blocks input while it covers the
 * screen. Balance, date and day counters come from GameManager.gameInstance.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class GameButtons : MonoBehaviour
{
    public TMP_Text dateTextStartUp;
    public GameObject moneyTextBar;
    public GameObject dateTextBar;
    public GameObject gameMenuBar;
    public GameObject dateStartUpBar;
    public GameObject startSesButton;
    public GameObject pausePanel;
    /// <summary>
    /// Paired by index with buttonBar: ChangeMenu activates gameMenus[i] and disables buttonBar[i],
    /// so both arrays need the same order.
    /// </summary>
    public GameObject[] gameMenus;
    /// <summary>
    /// Paired by index with buttonManageBar in the same way by ChangeManageMenu.
    /// </summary>
    public GameObject[] manageMenus;
    public Button[] buttonBar;
    public Button[] buttonManageBar;
    /// <summary>
    /// Full-screen cover: faded from opaque to clear in Start and back to opaque by EndDay.
    /// </summary>
    public CanvasGroup gamePanel;
    public CanvasGroup workSesPanel;

    public PauseMenu pauseMenu;

    void Start()
    {
        // LoadScene does not end this method, so the rest of Start still runs in this frame.
        if(GameManager.gameInstance.money < 0)
        {
            AudioManager.audioInstance.ChangeLowPass(5000f);
            SceneManager.LoadScene("EndGame");
        }
            

        // The work panel starts hidden and lets clicks through until StartWork turns both raycast
        // settings back on.
        workSesPanel.gameObject.GetComponent<Image>().raycastTarget = false;
        workSesPanel.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;

        workSesPanel.gameObject.SetActive(false);

        dateTextStartUp.text = $"{GameManager.gameInstance.day:d2}" + " " + FormatMonth(GameManager.gameInstance.month) + " " + GameManager.gameInstance.year;

        // The banner slides to y 150 over 1.5 s after a 1 s wait, then back to -75 after a further
        // 2.5 s.
        LeanTween.moveY(dateStartUpBar.GetComponent<RectTransform>(), 150, 1.5f).setEaseOutExpo().setDelay(1f).setOnComplete(() =>
        {
            LeanTween.moveY(dateStartUpBar.GetComponent<RectTransform>(), -75, 1.5f).setEaseInExpo().setDelay(2.5f);
        })
        .setOnStart(() =>
        {
            // Uses the same 5000 cutoff that unpausing restores, undoing the 400 setting applied
            // by pausing and EndDay.
            AudioManager.audioInstance.ChangeLowPass(5000f);
        });

        gamePanel.alpha = 1f;
        // The cover fades from opaque to clear, and it stops catching clicks only after the fade
        // completes.
        LeanTween.alphaCanvas(gamePanel, 0f, 1f).setEaseOutExpo().setDelay(0.5f).setOnComplete(() => 
        {
            gamePanel.gameObject.GetComponent<Image>().raycastTarget = false;
        });

        // Style 0 is the only argument FormatMoneyString formats; it reads the balance from
        // GameManager rather than taking an amount.
        moneyTextBar.GetComponent<TMP_Text>().text = "$ " + FormatMoneyString(0);
        // Short date: two-digit day and month, then the year modulo 100 as two digits.
        dateTextBar.GetComponent<TMP_Text>().text = $"{GameManager.gameInstance.day:d2}" + "/" + $"{GameManager.gameInstance.month:d2}" + "/" + $"{GameManager.gameInstance.year % 100:d2}";

        dateTextBar.SetActive(false);

        // Tab 0 of each bar is selected, which requires all four menu and button arrays to be
        // non-empty.
        ChangeMenu(0);
        ChangeManageMenu(0);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape only toggles when CheckPause allows it, and the panel's active state decides
            // whether this pauses or resumes.
            if (pauseMenu.CheckPause())
            {
                if (!pausePanel.activeSelf)
                {
                    AudioManager.audioInstance.ChangeLowPass(400f);
                    pausePanel.SetActive(true);
                    // A timeScale of 0 halts everything driven by scaled time until Escape is
                    // pressed again.
                    Time.timeScale = 0f;
                }
                else
                {
                    Time.timeScale = 1f;
                    pausePanel.SetActive(false);
                    AudioManager.audioInstance.ChangeLowPass(5000f);
                }
            }
        }
    }

    /// <summary>
    /// Repeats Start's label formatting so both bars show the current balance and date.
    /// </summary>
    public void UpdateMoneyAndDateText()
    {
        moneyTextBar.GetComponent<TMP_Text>().text = "$ " + FormatMoneyString(0);
        dateTextBar.GetComponent<TMP_Text>().text = $"{GameManager.gameInstance.day:d2}" + "/" + $"{GameManager.gameInstance.month:d2}" + "/" + $"{GameManager.gameInstance.year % 100:d2}";
    }

    public void changeMoneyAndDateText(int id)
    {
        // Only id 1 shows the date; every other id shows the money label.
        if(id == 1)
        {
            moneyTextBar.SetActive(false);
            dateTextBar.SetActive(true);
        } else
        {
            moneyTextBar.SetActive(true);
            dateTextBar.SetActive(false);
        }
    }
    public void StartWork()
    {
        // The start button is disabled at once, and StopWork does not re-enable it.
        startSesButton.GetComponent<Button>().interactable = false;
        
        workSesPanel.alpha = 0f;

        // Raycasts are enabled before the fade, so the panel blocks clicks to the screen beneath
        // while it is still transparent.
        workSesPanel.gameObject.GetComponent<Image>().raycastTarget = true;
        workSesPanel.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
        workSesPanel.gameObject.SetActive(true);
        // Slides the menu bar down to -125 over 2 s, the same offset EndDay uses; StopWork returns
        // it to 0.
        LeanTween.moveY(gameMenuBar.GetComponent<RectTransform>(), -125, 2f).setEaseOutExpo();
        
        // After a 1 s delay and a 0.6 s fade, the button is un-hovered, its EventTrigger switched
        // off and its label struck through, so it no longer reacts to the pointer.
        LeanTween.alphaCanvas(workSesPanel, 1f, 0.6f).setEaseInExpo().setOnComplete(()=> {
                startSesButton.GetComponent<ButtonAnimation>().UnHover();
                startSesButton.GetComponent<EventTrigger>().enabled = false;
                startSesButton.GetComponentInChildren<TMP_Text>().fontStyle = FontStyles.Strikethrough;

            }).setDelay(1f);
    }

    public void StopWork()
    {
        LeanTween.moveY(gameMenuBar.GetComponent<RectTransform>(), 0, 2f).setEaseOutExpo();
        startSesButton.GetComponentInChildren<TMP_Text>().fontStyle = FontStyles.Strikethrough;

        // Raycast blocking is dropped only after the fade finishes, so the panel keeps catching
        // clicks while it disappears.
        LeanTween.alphaCanvas(workSesPanel, 0f, 0.6f).setEaseInExpo().setOnComplete(() => {
            workSesPanel.gameObject.GetComponent<Image>().raycastTarget = false;
            workSesPanel.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
            workSesPanel.gameObject.SetActive(false);
        });
    }

    public void EndDay()
    {
        AudioManager.audioInstance.ChangeLowPass(400f);

        // The cover blocks clicks from the start of its 1 s fade-in, so nothing can be pressed
        // while the day ends.
        gamePanel.gameObject.GetComponent<Image>().raycastTarget = true;
        LeanTween.moveY(gameMenuBar.GetComponent<RectTransform>(), -125, 2f).setEaseOutExpo();
        LeanTween.alphaCanvas(gamePanel, 1f, 1f).setEaseInExpo().setOnComplete(() => {
            // Checked in the fade callback, after AddDay below has already run. Events take
            // priority over auto-save, and auto-save over simply reloading Game.
            if (GameManager.gameInstance.daySincePaycheck >= 7 || GameManager.gameInstance.GetQuitEmployees().Count > 0 || GameManager.gameInstance.GetUpgradeEmployees().Count > 0)
            {
                SceneManager.LoadScene("Events");
            }
            else if (GameManager.gameInstance.daySinceSave >= 5)
            {
                // Reset before loading so the next auto-save comes at least five days later.
                GameManager.gameInstance.daySinceSave = 0;
                SceneManager.LoadScene("AutoSave");
            }
            else
            {
                SceneManager.LoadScene("Game");
            }
        }); 
        // Runs immediately, a second before the scene choice above, so that choice sees the
        // counters of the new day.
        GameManager.gameInstance.AddDay();
    }

    public void ChangeMenu(int menu)
    {
        // Every menu and button is reset first, and menu must then be a valid index in both
        // gameMenus and buttonBar.
        foreach (GameObject menuObject in gameMenus)
        {
            menuObject.SetActive(false);
        }

        foreach (Button button in buttonBar)
        {
            button.interactable = true;
            button.gameObject.GetComponentInChildren<TMP_Text>().fontStyle = FontStyles.Normal;
        }
        
        buttonBar[menu].interactable = false;
        buttonBar[menu].gameObject.GetComponentInChildren<TMP_Text>().fontStyle = FontStyles.Underline;
        gameMenus[menu].SetActive(true);
    }

    public void ChangeManageMenu(int menu)
    {
        // Same reset-then-select order as ChangeMenu, so menu must be a valid index in both
        // manageMenus and buttonManageBar.
        foreach (GameObject manageMenu in manageMenus)
        {
            manageMenu.SetActive(false);
        }

        foreach (Button manageButton in buttonManageBar)
        {
            manageButton.interactable = true;
            manageButton.GetComponentInChildren<TMP_Text>().fontStyle = FontStyles.Normal;
        }

        manageMenus[menu].SetActive(true);
        buttonManageBar[menu].interactable = false;
        buttonManageBar[menu].GetComponentInChildren<TMP_Text>().fontStyle = FontStyles.Underline;
    }

    /// <summary>
    /// Maps 1 to 12 to English month names. Any other value gives null, which string concatenation
    /// in Start treats as empty.
    /// </summary>
    public string FormatMonth(int month)
    {
        switch (month)
        {
            case 1:
                return "January";
            case 2:
                return "February";
            case 3:
                return "March";
            case 4:
                return "April";
            case 5:
                return "May";
            case 6:
                return "June";
            case 7:
                return "July";
            case 8:
                return "August";
            case 9:
                return "September";
            case 10:
                return "October";
            case 11:
                return "November";
            case 12:
                return "December";
            default:
                return null;
        }
    }

    public string FormatMoneyString(int style)
    {
        if(style == 0)
        {
            // Same truncating two-decimal scheme as GambleManager's formatter, plus a T tier: a
            // balance of 2,345,000,000,000 becomes 2.34 T.
            if (GameManager.gameInstance.money >= 1000000000000)
            {
                return $"{GameManager.gameInstance.money / 1000000000000}.{(GameManager.gameInstance.money / 10000000000) % 100:d2} T";
            }
            else if (GameManager.gameInstance.money >= 1000000000)
            {

                return $"{GameManager.gameInstance.money / 1000000000}.{(GameManager.gameInstance.money / 10000000) % 100:d2} B";
            }
            else if (GameManager.gameInstance.money >= 1000000)
            {

                return $"{GameManager.gameInstance.money / 1000000}.{(GameManager.gameInstance.money / 10000) % 100:d2} M";
            }
            else if (GameManager.gameInstance.money >= 1000)
            {

                return $"{GameManager.gameInstance.money / 1000}.{(GameManager.gameInstance.money / 10) % 100:d2} K";
            }

            // Below 1000, negative balances included, the raw value is shown.
            return $"{GameManager.gameInstance.money}";
        }
        // Any style other than 0 returns null.
        return null;
    }
}
