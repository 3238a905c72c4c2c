/*
 * Browses workspace assets one at a time and lets the player buy a later one. workIndex selects
 * the shown asset; Start begins at GameManager's current space. ChangeSpace fills the texts and
 * sets the buy button's label, state and listener, and Animate replays a staggered fade-in. Buying
 * opens a sliding confirm panel whose second button charges rent plus land price, records the new
 * current space and ends the day through GameButtons.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class WorkSpaceMenu : MonoBehaviour
{
    /// <summary>
    /// Indexed by workIndex, which Next allows up to 11, so twelve entries are needed.
    /// </summary>
    public WorkSpaceSO[] workSpaces;

    public GameObject title;
    public GameObject description;
    public GameObject buyButton;

    public GameObject confirmEmpty;
    public GameObject confirmPanel;
    public GameObject confirmPanelBackground;
    public GameObject confirmPanel2;
    public GameObject button2;

    public GameObject[] characteristics;
    public CanvasGroup[] alphaPanels;

    public TMP_Text button1Text;
    public TMP_Text button2Text;

    public int workIndex = 0;

    public GameButtons gameButtons;
    // Start is called before the first frame update
    void Start()
    {
        workIndex = GameManager.gameInstance.currentSpaceIndex;
        Animate();
        ChangeSpace();
    }

    /// <summary>
    /// Next and Prev only move the index within 0..11 and replay the animation.
    /// </summary>
    public void Next()
    {
        if(workIndex<11)
        {
            workIndex++;
            Animate();
        }
    }
    public void Prev()
    {
        if (workIndex>0)
        {
            workIndex--;
            Animate();
        }
    }
    /// <summary>
    /// Spaces below the current one are greyed "Not Available", the current one is disabled as
    /// "Current WorkSpace", and later ones show their price, rent plus land price, and are
    /// clickable only if the player's money covers it.
    /// </summary>
    public void ChangeSpace()
    {
        title.GetComponent<TMP_Text>().text = workSpaces[workIndex].spaceName;
        description.GetComponent<TMP_Text>().text = workSpaces[workIndex].description;
        characteristics[0].GetComponent<TMP_Text>().text = "Employee Capacity : " + workSpaces[workIndex].employeeCapacity.ToString();
        characteristics[1].GetComponent<TMP_Text>().text = "Rent : " + FormatMoneyStringSpace(workSpaces[workIndex].rent) + " $";
        characteristics[2].GetComponent<TMP_Text>().text = "Land Price : " + FormatMoneyStringSpace(workSpaces[workIndex].landPrice) + " $";
        characteristics[3].GetComponent<TMP_Text>().text = "Electricity Base Price : " + FormatMoneyStringSpace(workSpaces[workIndex].electricityBasePrice) + " $";

        // Resets the label to white so a grey from an earlier call does not carry over, and clears
        // listeners so repeated calls never stack them.
        buyButton.GetComponentInChildren<TMP_Text>().color = new Vector4(1, 1, 1, 1);
        buyButton.GetComponent<Button>().onClick.RemoveAllListeners();

        if (workIndex<GameManager.gameInstance.currentSpaceIndex)
        {
            buyButton.GetComponentInChildren<TMP_Text>().text = "Not Available";
            buyButton.GetComponentInChildren<TMP_Text>().color = new Vector4(.35f, .35f, .35f, 1);
            buyButton.GetComponent<Button>().interactable = false;
        }
        else if (workIndex == GameManager.gameInstance.currentSpaceIndex)
        {
            buyButton.GetComponentInChildren<TMP_Text>().text = "Current WorkSpace";
            buyButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            buyButton.GetComponentInChildren<TMP_Text>().text = "Buy (Price : " + FormatMoneyStringSpace(workSpaces[workIndex].rent + workSpaces[workIndex].landPrice) + " $)";
            // Compares against rent plus land price, the same sum BuyWorkSpace charges.
            if (GameManager.gameInstance.GetMoney()>= (workSpaces[workIndex].rent + workSpaces[workIndex].landPrice))
            {
                buyButton.GetComponent<Button>().interactable = true;
                // The lambda reads the workIndex field when clicked, so it confirms whichever
                // space is shown at that moment.
                buyButton.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ActivateConfirm(workIndex);
                    AudioManager.audioInstance.PlayButtonSound();
                });
            }
            else
                buyButton.GetComponent<Button>().interactable = false;
        }
    }
    /// <summary>
    /// The parameter shadows the field, and button2's listener captures this parameter, so the
    /// purchase stays fixed to the space being confirmed even if workIndex moves. The panel slides
    /// up from -1000 over 0.6 s while the backdrop fades in over 0.25 s; confirmPanel2 starts
    /// hidden until ActivateConfirm2 shows it.
    /// </summary>
    public void ActivateConfirm(int workIndex)
    {
        confirmPanel.SetActive(true);
        confirmEmpty.SetActive(true);
        confirmPanel2.SetActive(false);
        confirmPanelBackground.SetActive(true);

        confirmPanel.GetComponent<RectTransform>().localPosition = new Vector3(0, -1000, 0);
        confirmPanelBackground.GetComponent<CanvasGroup>().alpha = 0;
        LeanTween.moveY(confirmPanel.GetComponent<RectTransform>(), 0, 0.6f).setEaseOutExpo();
        LeanTween.alphaCanvas(confirmPanelBackground.GetComponent<CanvasGroup>(),1, 0.25f).setEaseOutExpo();
        button1Text.text = "Confirm (" + FormatMoneyStringSpace(workSpaces[workIndex].rent + workSpaces[workIndex].landPrice) + " $)";
        button2Text.text = "Confirm (" + FormatMoneyStringSpace(workSpaces[workIndex].rent + workSpaces[workIndex].landPrice) + " $)";
        // Cleared first so each opening leaves one listener, not one per earlier opening.
        button2.GetComponent<Button>().onClick.RemoveAllListeners();
        button2.GetComponent<Button>().onClick.AddListener(() => 
        {
            BuyWorkSpace(workIndex); 
            button2Text.gameObject.GetComponentInParent<ButtonAnimation>().UnHover(); 
            AudioManager.audioInstance.PlayButtonSound();
        });
    }
    public void ActivateConfirm2()
    {   
        confirmPanel2.SetActive(true);        
    }
    public void CloseConfirm()
    {
        confirmPanel.SetActive(false);
        confirmEmpty.SetActive(false);
    }

    public void BuyWorkSpace(int workIndex)
    {
        // Disabled before paying so a second click cannot charge again.
        button2.GetComponent<Button>().interactable = false;
        GameManager.gameInstance.RemoveMoney(workSpaces[workIndex].rent + workSpaces[workIndex].landPrice);
        GameManager.gameInstance.currentSpaceIndex = workIndex;
        gameButtons.EndDay();
    }

    /// <summary>
    /// Cancels running tweens, zeroes all seven alpha panels and resets start positions, then
    /// reveals in sequence: the title moves from 315 to 230 over 1 s with alphaPanels[0],
    /// alphaPanels[1] fades at 0.6 s, the four rows at 1, 1.5, 2 and 2.5 s, and the button moves at
    /// 2.6 s with its panel fading at 2.8 s.
    /// </summary>
    public void Animate()
    {
        LeanTween.cancel(title);
        LeanTween.cancel(description);
        LeanTween.cancel(characteristics[0]);
        LeanTween.cancel(characteristics[1]);
        LeanTween.cancel(characteristics[2]);
        LeanTween.cancel(characteristics[3]);
        LeanTween.cancel(buyButton);

        alphaPanels[0].alpha = 0;
        alphaPanels[1].alpha = 0;
        alphaPanels[2].alpha = 0;
        alphaPanels[3].alpha = 0;
        alphaPanels[4].alpha = 0;
        alphaPanels[5].alpha = 0;
        alphaPanels[6].alpha = 0;

        title.GetComponent<RectTransform>().localPosition = new Vector3(0, 315, 0);
        characteristics[0].GetComponent<RectTransform>().localPosition = new Vector3(0, 90);
        characteristics[1].GetComponent<RectTransform>().localPosition = new Vector3(0, 24);
        characteristics[2].GetComponent<RectTransform>().localPosition = new Vector3(0, -42);
        characteristics[3].GetComponent<RectTransform>().localPosition = new Vector3(0, -108);
        buyButton.GetComponent<RectTransform>().localPosition = new Vector3(0, -385);

        LeanTween.moveY(title.GetComponent<RectTransform>(), 230, 1).setEaseOutExpo();
        LeanTween.alphaCanvas(alphaPanels[0], 1, 1).setEaseOutExpo();

        LeanTween.alphaCanvas(alphaPanels[1],1,0.6f).setEaseOutExpo().setDelay(0.6f);

        // Targets are read after the reset above, so the four rows end 30 higher: 120, 54, -12 and
        // -78.
        LeanTween.moveY(characteristics[0].GetComponent<RectTransform>(), characteristics[0].GetComponent<RectTransform>().localPosition.y + 30, 1.5f).setEaseOutExpo().setDelay(1);
        LeanTween.alphaCanvas(alphaPanels[2], 1, 1).setEaseOutExpo().setDelay(1);

        LeanTween.moveY(characteristics[1].GetComponent<RectTransform>(), characteristics[1].GetComponent<RectTransform>().localPosition.y + 30, 1.5f).setEaseOutExpo().setDelay(1.5f);
        LeanTween.alphaCanvas(alphaPanels[3], 1, 1).setEaseOutExpo().setDelay(1.5f);

        LeanTween.moveY(characteristics[2].GetComponent<RectTransform>(), characteristics[2].GetComponent<RectTransform>().localPosition.y + 30, 1.5f).setEaseOutExpo().setDelay(2);
        LeanTween.alphaCanvas(alphaPanels[4], 1, 1).setEaseOutExpo().setDelay(2);

        LeanTween.moveY(characteristics[3].GetComponent<RectTransform>(), characteristics[3].GetComponent<RectTransform>().localPosition.y + 30, 1.5f).setEaseOutExpo().setDelay(2.5f);
        LeanTween.alphaCanvas(alphaPanels[5], 1, 1).setEaseOutExpo().setDelay(2.5f);
        LeanTween.moveY(buyButton.GetComponent<RectTransform>(), -252, 1.5f).setEaseOutExpo().setDelay(2.6f);
        LeanTween.alphaCanvas(alphaPanels[6], 1, 1).setEaseOutExpo().setDelay(2.8f);
    }

    /// <summary>
    /// Same truncating format: a price of 2,500,000 shows as "2.50 M".
    /// </summary>
    public string FormatMoneyStringSpace(int money)
    {
        if (money >= 1000000000)
        {
            return (money / 1000000000) + "." + ((money / 10000000) % 100).ToString("d2") + " B";
        }
        else if (money >= 1000000)
        {
            return (money / 1000000) + "." + ((money / 10000) % 100).ToString("d2") + " M";
        }
        else if (money >= 1000)
        {
            return (money / 1000) + "." + ((money / 10) % 100).ToString("d2") + " K";
        }
        else
        {
            return money.ToString();
        }
    }
}
