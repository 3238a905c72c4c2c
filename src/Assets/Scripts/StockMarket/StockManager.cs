/*
 * Runs the stock market screen: it copies GameManager's companies into a shuffled ticker list,
 * scrolls short price-change labels across a top bar while replaying a logo animation on a timer,
 * and fills a side list and a detail panel for one selected company. AnimateAndSetMainText records
 * that company in currentCompanyIndex. The buy and sell handlers read it, check the typed unit
 * count, change GameManager's money and holdings, and redraw both panels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// A class, so the ticker list and GameManager's array refer to the same company objects.
/// </summary>
[System.Serializable]
public class StockCompany
{
    public string name;
    public string nameShort;
    public string description;
    public int currentPrice;
    public int daysTillChange;
    public int daysSinceChange;
    /// <summary>
    /// Percentage of the last price move; positive is drawn green with a plus sign, negative red,
    /// zero uncoloured.
    /// </summary>
    public int lastChange;
    public int changeIndex;
    public int maxChange;
    public int unitsBought;
    public int daysTillSmall = 60;
    public int daysTillBig = 100;
}
public class StockManager : MonoBehaviour
{
    const float LOGO_COOLDOWN = 8.5f;
    const float TEXT_COOLDOWN = 5.5f;
    /// <summary>
    /// Cap on units held per company; the remaining room is 10000 minus unitsBought.
    /// </summary>
    const int MAX_UNITS_ALLOWED = 10000;

    /// <summary>
    /// Holds the same company objects as GameManager's list but reshuffled, so its indices do not
    /// match the side list or currentCompanyIndex.
    /// </summary>
    [SerializeField]List<StockCompany>companiesTopBar = new List<StockCompany>();
    [SerializeField]List<GameObject>titlesTop = new List<GameObject>();
    /// <summary>
    /// Labels queued for destruction, collected first because titlesTop cannot be changed inside
    /// its own foreach.
    /// </summary>
    [SerializeField]List<GameObject>titlesToRemove = new List<GameObject>();

    [SerializeField]TMP_Text[]companyTitleSide;
    [SerializeField]TMP_Text[]companyShortSide;
    [SerializeField]TMP_Text[]stockPriceSide;
    [SerializeField]TMP_Text[]companyInfoTextMain;
    [SerializeField]GameObject[]companyInfoMain;

    [SerializeField]Button[] buttonsSide;

    [SerializeField]float textCooldown;
    [SerializeField]float logoCooldown;
    /// <summary>
    /// Ticker position of the next label to spawn; wraps to 0 after the last company.
    /// </summary>
    [SerializeField]int textIndex;
    [SerializeField]int speed;
    /// <summary>
    /// Index into GameManager's companies; validation, buying and selling all act on it.
    /// </summary>
    [SerializeField]int currentCompanyIndex;
    [SerializeField]GameObject companyTitleTopText;
    [SerializeField]GameObject titlesTopParent;
    [SerializeField]GameObject mainMenu;
    [SerializeField]GameObject companyInfoPanel;
    [SerializeField]TMP_Text inputFieldPlaceholderText;
    [SerializeField]TMP_InputField inputField;

    [SerializeField]Button buyButton;
    [SerializeField]Button sellButton;

    [SerializeField]Animator logoAnimator;

    /// <summary>
    /// Reloads the ticker list from GameManager on every enable; labels left from before are queued
    /// so the next AnimateText destroys them.
    /// </summary>
    private void OnEnable()
    {
        companiesTopBar.Clear();
        foreach (StockCompany company in GameManager.gameInstance.companies)
            companiesTopBar.Add(company);

        foreach (GameObject title in titlesTop)
        {
            titlesToRemove.Add(title);
            logoCooldown = Time.time+LOGO_COOLDOWN;
        }
    }

    private void Start()
    {
        // Fisher–Yates shuffle: slot i swaps with a random slot in 0..i, hence i+1, since
        // Random.Range's int maximum is exclusive.
        for (int i = companiesTopBar.Count - 1; i >= 0; i--)
        {
            StockCompany temp = companiesTopBar[i];
            int randomIndex = Random.Range(0, i+1);
            companiesTopBar[i] = companiesTopBar[randomIndex];
            companiesTopBar[randomIndex] = temp;
        }
        Instantiate(companyTitleTopText, new Vector3(-752, 75), Quaternion.identity);
        
        UpdateUI();
        DisableButton(0);
        AnimateAndSetMainText(0);
        SetSideText();
        // SetMainText has just cleared the input, so this parse fails and both buttons start
        // disabled.
        CheckSellAndBuy(inputField.text);
    }
    // Update is called once per frame
    private void Update()
    {
        AnimateText();
    }
    private void AnimateText()
    {
        if(logoCooldown <= Time.time)
        {
            logoCooldown = Time.time + LOGO_COOLDOWN;
            // Replays the logo state from its start on layer 0.
            logoAnimator.Play("selrimextrading",0,0);
        }
        if (textCooldown <=Time.time)
        {
            //creating the text
            textCooldown = Time.time + TEXT_COOLDOWN;
            // localPosition is set after parenting so (-752, 75) is measured in the parent's
            // space.
            GameObject instance = Instantiate(companyTitleTopText, new Vector3(-752, 75), Quaternion.identity,titlesTopParent.GetComponent<RectTransform>());
            instance.GetComponent<RectTransform>().localPosition = new Vector3(-752, 75);
            titlesTop.Add(instance);

            TMP_Text text = instance.GetComponent<TMP_Text>();

            // A lastChange of 5 shows a green "+5%" and -3 a red "-3%", since negatives carry
            // their own minus sign; this needs companiesTopBar to be non-empty.
            if (companiesTopBar[textIndex].lastChange > 0)
                text.text = companiesTopBar[textIndex].nameShort + "\n" + "<color=#51FF59>+" + companiesTopBar[textIndex].lastChange.ToString()+"%";
            else if (companiesTopBar[textIndex].lastChange<0)
                text.text = companiesTopBar[textIndex].nameShort + "\n"+"<color=#FF4443>" + companiesTopBar[textIndex].lastChange.ToString()+"%";
            else
                text.text = companiesTopBar[textIndex].nameShort + "\n" +""+ companiesTopBar[textIndex].lastChange.ToString() + "%";
            if (textIndex >=companiesTopBar.Count -1)
                textIndex = 0;
            else
                textIndex++;
        }


        
        // Labels move right by speed × deltaTime with y pinned at 75 and are flagged once x
        // reaches 1015.
        foreach (GameObject title in titlesTop)
        {
            title.GetComponent<RectTransform>().localPosition = new Vector3(title.GetComponent<RectTransform>().localPosition.x + speed * Time.deltaTime,75);


            if (title.GetComponent<RectTransform>().localPosition.x>= 1015)
            {
                titlesToRemove.Add(title);
            }
        }
        foreach (GameObject title in titlesToRemove)
        {
            titlesTop.Remove(title);
            Destroy(title);
        }
        titlesToRemove.Clear();
    }
    /// <summary>
    /// Every element is snapped to alpha 0 and x -200 with its tweens cancelled, so fast switching
    /// leaves no older tweens running; each then fades and slides in 0.05 s after the previous one,
    /// the fourth starting at 0.15 s.
    /// </summary>
    public void AnimateAndSetMainText(int companyIndex)
    {
        foreach (GameObject item in companyInfoMain)
        {
            item.GetComponent<CanvasGroup>().alpha = 0;
            item.GetComponent<RectTransform>().localPosition = new Vector2(-200, item.GetComponent<RectTransform>().localPosition.y);
            LeanTween.cancel(item);
        }
        SetMainText(companyIndex);
        float delay = 0;
        foreach (GameObject item in companyInfoMain)
        {
            LeanTween.alphaCanvas(item.GetComponent<CanvasGroup>(),1,0.8f).setDelay(delay).setEaseOutExpo();
            LeanTween.moveX(item.GetComponent<RectTransform>(),0,0.8f).setDelay(delay).setEaseOutExpo();
            delay += 0.05f;
        }
        currentCompanyIndex = companyIndex;
    }
    /// <summary>
    /// The placeholder shows the room under the cap, e.g. "Max 9750" with 250 units held, without
    /// regard to the player's money.
    /// </summary>
    public void SetMainText(int companyIndex)
    {
        companyInfoTextMain[0].text = GameManager.gameInstance.companies[companyIndex].name+"\n("+GameManager.gameInstance.companies[companyIndex].nameShort+")";
        companyInfoTextMain[1].text = GameManager.gameInstance.companies[companyIndex].description;
        companyInfoTextMain[2].text = "Current Stock Price : "+FormatMoneyString(GameManager.gameInstance.companies[companyIndex].currentPrice);
        companyInfoTextMain[3].text = "Units Bought : "+ GameManager.gameInstance.companies[companyIndex].unitsBought.ToString();
        // E.g. 40 units at 1,250 is 50,000, shown as "50.00 K".
        companyInfoTextMain[4].text = "Units Worth : "+FormatMoneyString(GameManager.gameInstance.companies[companyIndex].unitsBought*GameManager.gameInstance.companies[companyIndex].currentPrice);
        if (GameManager.gameInstance.companies[companyIndex].lastChange > 0)
            companyInfoTextMain[5].text = "Price Changed " + "<color=#51FF59>"+"+" + GameManager.gameInstance.companies[companyIndex].lastChange.ToString()+"%" + "</color>" +" | "+ GameManager.gameInstance.companies[companyIndex].daysSinceChange.ToString() + " days ago";
        else if (GameManager.gameInstance.companies[companyIndex].lastChange < 0)
            companyInfoTextMain[5].text = "Price Changed " + "<color=#FF4443>" +GameManager.gameInstance.companies[companyIndex].lastChange.ToString() + "%"+"</color>" + " | " + GameManager.gameInstance.companies[companyIndex].daysSinceChange.ToString() + " days ago";
        else
            companyInfoTextMain[5].text = "Price Changed " +"" + GameManager.gameInstance.companies[companyIndex].lastChange.ToString() + "%" + " | " + GameManager.gameInstance.companies[companyIndex].daysSinceChange.ToString() + " days ago";
        companyInfoTextMain[6].text = "You Have $"+FormatMoneyString(GameManager.gameInstance.GetMoney())+" Available | 4% fee per sell";

        inputField.text = string.Empty;
        inputFieldPlaceholderText.text = "Max " + (MAX_UNITS_ALLOWED - GameManager.gameInstance.companies[companyIndex].unitsBought).ToString();
    }
    public void SetSideText()
    {
        // Iterates GameManager's order, so each side array needs at least as many entries as there
        // are companies.
        for (int i = 0; i < GameManager.gameInstance.companies.Length; i++)
        {
            companyTitleSide[i].text = GameManager.gameInstance.companies[i].name;
            companyShortSide[i].text = GameManager.gameInstance.companies[i].nameShort;

            if(GameManager.gameInstance.companies[i].lastChange>0)
                stockPriceSide[i].text = "Stock price :\n" + FormatMoneyString(GameManager.gameInstance.companies[i].currentPrice) +" ("+"<color=#51FF59>" +"+"+ GameManager.gameInstance.companies[i].lastChange.ToString() +"%"+ "</color>" +")" ;
            else if (GameManager.gameInstance.companies[i].lastChange < 0)
                stockPriceSide[i].text = "Stock price :\n" + FormatMoneyString(GameManager.gameInstance.companies[i].currentPrice)+ " (" + "<color=#FF4443>" + GameManager.gameInstance.companies[i].lastChange.ToString() +"%"+ "</color>" + ")";
            else
                stockPriceSide[i].text = "Stock price :\n" + FormatMoneyString(GameManager.gameInstance.companies[i].currentPrice) + " (" + "" +GameManager.gameInstance.companies[i].lastChange.ToString() +"%"+ "" + ")";
        }
    }
    /// <summary>
    /// Re-enabling all first means only the chosen company's button ends up greyed.
    /// </summary>
    public void DisableButton(int buttonIndex)
    {
        foreach (Button button in buttonsSide)
        {
            button.interactable = true;
        }
        buttonsSide[buttonIndex].interactable = false;
    }
    /// <summary>
    /// Buy needs 0 &lt; units ≤ 10000 − unitsBought and price × units ≤ money; sell needs 0 &lt;
    /// units ≤ unitsBought. Holding 9,990, typing 20 disables buy but enables sell; text that is
    /// not an int, empty included, disables both.
    /// </summary>
    public void CheckSellAndBuy(string unitsToCheck)
    {
        if (int.TryParse(unitsToCheck, out int unitChanged))
        {
            if (unitChanged > (MAX_UNITS_ALLOWED - GameManager.gameInstance.companies[currentCompanyIndex].unitsBought) 
                || GameManager.gameInstance.companies[currentCompanyIndex].currentPrice * unitChanged > GameManager.gameInstance.GetMoney() || unitChanged<=0)
                buyButton.interactable = false;
            else
                buyButton.interactable = true;

            if (unitChanged > GameManager.gameInstance.companies[currentCompanyIndex].unitsBought || unitChanged<=0)
                sellButton.interactable = false;
            else
                sellButton.interactable = true;
        }
        else
        {
            buyButton.interactable = false;
            sellButton.interactable = false;
        }
    }    
    /// <summary>
    /// Repeats the buy rules of CheckSellAndBuy at click time, so money and holdings change only
    /// while they still hold.
    /// </summary>
    public void BuyUnits()
    {
        if (int.TryParse(inputField.text, out int unitsToBuy))
        {
            if(unitsToBuy<=(MAX_UNITS_ALLOWED-GameManager.gameInstance.companies[currentCompanyIndex].unitsBought)
                && GameManager.gameInstance.companies[currentCompanyIndex].currentPrice*unitsToBuy<=GameManager.gameInstance.GetMoney() && unitsToBuy>0)
            {
                GameManager.gameInstance.RemoveMoney(GameManager.gameInstance.companies[currentCompanyIndex].currentPrice* unitsToBuy);
                GameManager.gameInstance.companies[currentCompanyIndex].unitsBought += unitsToBuy;

                inputField.text = string.Empty;
                SetSideText();
                SetMainText(currentCompanyIndex);
            }
        }

    }
    public void SellUnits()
    {
        if(int.TryParse(inputField.text, out int unitsToSell))
        {
            if(unitsToSell<=GameManager.gameInstance.companies[currentCompanyIndex].unitsBought&& unitsToSell>0)
            {
                GameManager.gameInstance.companies[currentCompanyIndex].unitsBought -= unitsToSell;
                // A 4% fee, rounded to the nearest whole amount: 3 units at 250 give 750 × 0.96 =
                // 720.
                GameManager.gameInstance.AddMoney(Mathf.RoundToInt((float)GameManager.gameInstance.companies[currentCompanyIndex].currentPrice* unitsToSell *96f/100f));

                inputField.text = string.Empty;
                SetSideText();
                SetMainText(currentCompanyIndex);
            }

        }
    }
    /// <summary>
    /// Truncates to two decimals by integer division: 1,234,567 gives 1 and (1,234,567 / 10,000) %
    /// 100 = 23, so "1.23 M"; 1,999 gives "1.99 K", and d2 keeps 1,050 as "1.05 K". Below 1,000 the
    /// plain number is returned.
    /// </summary>
    public string FormatMoneyString(long money)
    {
        if(money >= 1000000000)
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
    public void UpdateUI()
    {
        // The menu takes this object's height minus 150 and is placed at y -75; the info panel
        // takes its width minus 490 with x at half that width.
        mainMenu.GetComponent<RectTransform>().sizeDelta =new Vector2(mainMenu.GetComponent<RectTransform>().sizeDelta.x, gameObject.GetComponent<RectTransform>().rect.height - 150);
        mainMenu.GetComponent<RectTransform>().localPosition = new Vector3(0, -75);

        companyInfoPanel.GetComponent<RectTransform>().sizeDelta =new Vector2(gameObject.GetComponent<RectTransform>().rect.width - 490, companyInfoPanel.GetComponent<RectTransform>().sizeDelta.y);
        companyInfoPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(companyInfoPanel.GetComponent<RectTransform>().sizeDelta.x/2, 0);
    }
}
