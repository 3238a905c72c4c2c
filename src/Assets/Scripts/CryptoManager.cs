/*
 * Drives a four-coin trading screen, reading and changing the coin list and money held by
 * GameManager.gameInstance. OnEnable sizes the coin list and then fills the side panel with
 * SetText and the main panel for coin 0 with SetMainText. CheckSellAndBuy sets the buy and sell
 * buttons from the typed amount. BuyCoins and SellCoins test the same limits again before changing
 * holdings or money, then redraw both panels. currentCoin, set only by SetMainText, tells the
 * other methods which coin is being traded.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CryptoManager : MonoBehaviour
{
    [SerializeField]
    private GameObject coinSelection;
    [SerializeField]
    TMP_Text[] currentPriceSide;
    [SerializeField]
    TMP_Text[] yourWorthSide;
    [SerializeField]
    TMP_Text[] lastChangeSide;

    [SerializeField]
    TMP_Text coinTitleText;
    [SerializeField]
    TMP_Text coinValueText;
    [SerializeField]
    TMP_Text balanceText;
    [SerializeField]
    TMP_Text balanceValueText;
    [SerializeField]
    TMP_Text lastChangeText;
    [SerializeField]
    TMP_Text lastChangeDaysText;
    [SerializeField]
    TMP_Text balanceAvailableText;

    [SerializeField]
    TMP_Text inputFieldPlaceholderText;

    [SerializeField]
    TMP_InputField inputField;

    [SerializeField]
    Button[] sideButtons;

    [SerializeField]
    Button buyButton;
    [SerializeField]
    Button sellButton;

    [SerializeField]
    int currentCoin;


    /// <summary>
    /// Spacing is the list height minus 600, split three ways, minus 5. For example, a height of
    /// 900 gives (900 - 600) / 3 - 5 = 95. A height under 615 makes the spacing negative.
    /// </summary>
    void OnEnable()
    {
        //Calculate first rendering
        coinSelection.GetComponent<VerticalLayoutGroup>().spacing = (coinSelection.GetComponent<RectTransform>().rect.height - 600f) / 3f - 5f ;

        //Setting Texts for Side Pannel
        SetText();


        SetMainText(0);
    }

    /// <summary>
    /// Fills the side panel for indexes 0 to 3, so each side text array and the coin list need at
    /// least four entries. Positive changes get a green "+", negative ones red text with their own
    /// minus sign, and zero plain "0%".
    /// </summary>
    public void SetText()
    {
        for (int i = 0; i < 4; i++)
        {
            currentPriceSide[i].text = "Current price :\n" + FormatMoneyString(GameManager.gameInstance.coins[i].currentPrice);
            yourWorthSide[i].text = "Your Worth :\n" + FormatMoneyString(GameManager.gameInstance.coins[i].unitsBought * GameManager.gameInstance.coins[i].currentPrice);

            if (GameManager.gameInstance.coins[i].lastChange > 0)
            {
                lastChangeSide[i].text = "<color=#51FF59>+" + GameManager.gameInstance.coins[i].lastChange+ "%</color> | " + GameManager.gameInstance.coins[i].daysSinceChange + " days ago";
            }
            else if(GameManager.gameInstance.coins[i].lastChange < 0)
            {
                lastChangeSide[i].text = "<color=#FF4443>" + GameManager.gameInstance.coins[i].lastChange + "%</color> | " + GameManager.gameInstance.coins[i].daysSinceChange + " days ago";
            }
            else
            {
                lastChangeSide[i].text = "0% | " + GameManager.gameInstance.coins[i].daysSinceChange + " days ago";
            }
        }
    }

    /// <summary>
    /// Shows one coin in the main panel and remembers it as currentCoin for the buy and sell
    /// handlers.
    /// </summary>
    public void SetMainText(int coinToSet)
    {
        currentCoin = coinToSet;
        coinTitleText.text = GameManager.gameInstance.coins[coinToSet].name;
        coinValueText.text = "Current Coin Value : " + FormatMoneyString(GameManager.gameInstance.coins[coinToSet].currentPrice);
        balanceText.text = "Coins In Your Balance : " + GameManager.gameInstance.coins[coinToSet].unitsBought;
        balanceValueText.text = "Balance Value : " + FormatMoneyString(GameManager.gameInstance.coins[coinToSet].currentPrice * GameManager.gameInstance.coins[coinToSet].unitsBought);
        if (GameManager.gameInstance.coins[coinToSet].lastChange > 0)
        {
            lastChangeText.text = "Last Change : <color=#51FF59>+" + GameManager.gameInstance.coins[coinToSet].lastChange + "%</color>";
        }
        else if (GameManager.gameInstance.coins[coinToSet].lastChange < 0)
        {
            lastChangeText.text = "Last Change : <color=#FF4443>" + GameManager.gameInstance.coins[coinToSet].lastChange + "%</color>";
        }
        else
        {
            lastChangeText.text = "Last Change : 0%";
        }
        lastChangeDaysText.text = "Last Changed " + GameManager.gameInstance.coins[coinToSet].daysSinceChange + " Days Ago";
        balanceAvailableText.text = "You Have $" + FormatMoneyString(GameManager.gameInstance.GetMoney()) + " Available | 2% Fee Per Sell";

        // Clearing the input is why both trade buttons are turned off below. They stay off until
        // CheckSellAndBuy sees a valid amount.
        inputField.text = string.Empty;
        // The placeholder shows only the room left under the 1000-unit cap per coin. It does not
        // take available money into account.
        inputFieldPlaceholderText.text = "Max " + (1000 - GameManager.gameInstance.coins[coinToSet].unitsBought);

        foreach (Button button in sideButtons)
        {
            button.interactable = true;
        }

        // The button for the coin already shown is disabled, so it cannot be picked again.
        sideButtons[coinToSet].interactable = false;

        buyButton.interactable = false;
        sellButton.interactable = false;
    }

    /// <summary>
    /// Text that is not a whole number disables both buttons. Buying needs 1 or more units, within
    /// the cap room, and a total cost of at most GetMoney(). Selling needs 1 up to the units held.
    /// </summary>
    public void CheckSellAndBuy(string unitsToCheck)
    {
        int unitsInt;
        if(int.TryParse(unitsToCheck, out unitsInt))
        {
            if (unitsInt > (1000 - GameManager.gameInstance.coins[currentCoin].unitsBought) || GameManager.gameInstance.coins[currentCoin].currentPrice * unitsInt > GameManager.gameInstance.GetMoney() || unitsInt <= 0)
            {
                buyButton.interactable = false;
            }
            else
            {
                buyButton.interactable = true;
            }

            if(unitsInt > GameManager.gameInstance.coins[currentCoin].unitsBought || unitsInt <= 0)
            {
                sellButton.interactable = false;
            }
            else
            {
                sellButton.interactable = true;
            }
        }
        else
        {
            buyButton.interactable = false;
            sellButton.interactable = false;
        }

    }

    public void BuyCoins()
    {
        int unitsInt;
        // The limits are tested again here because the buttons may not match the current text or
        // money.
        if (int.TryParse(inputField.text, out unitsInt))
        {
            if (unitsInt <= (1000 - GameManager.gameInstance.coins[currentCoin].unitsBought) && GameManager.gameInstance.coins[currentCoin].currentPrice * unitsInt <= GameManager.gameInstance.GetMoney() && unitsInt > 0)
            {
                // Money is taken first, then units are added. SetText and SetMainText are called
                // last so both panels show the new totals.
                GameManager.gameInstance.RemoveMoney(GameManager.gameInstance.coins[currentCoin].currentPrice * unitsInt);
                GameManager.gameInstance.coins[currentCoin].unitsBought += unitsInt;

                inputField.text = string.Empty;
                SetText();
                SetMainText(currentCoin);
            }
        }
    }

    public void SellCoins()
    {
        int unitsInt;
        if (int.TryParse(inputField.text, out unitsInt))
        {
            // Units are removed before AddMoney. Because the price is unchanged, the payout is
            // still correct.
            if (unitsInt <= GameManager.gameInstance.coins[currentCoin].unitsBought && unitsInt > 0)
            {
                GameManager.gameInstance.coins[currentCoin].unitsBought -= unitsInt;
                // The payout keeps 98% of price times units, rounded. For example, price 50 and 3
                // units gives 150 × 0.98 = 147.
                GameManager.gameInstance.AddMoney((Mathf.RoundToInt((float)GameManager.gameInstance.coins[currentCoin].currentPrice * unitsInt * 98f / 100f)));

                inputField.text = string.Empty;
                SetText();
                SetMainText(currentCoin);
            }
        }
    }

    /// <summary>
    /// Truncates, not rounds, to two decimals with a B, M or K suffix. For example, 1,234,567
    /// becomes 1 and (123 % 100) = 23, giving "1.23 M", and 1,500 gives "1.50 K". Values under
    /// 1000, including negatives, are printed as plain integers.
    /// </summary>
    public string FormatMoneyString(long money)
    {
        if (money >= 1000000000)
        {
            return (money / 1000000000) + "." + ((money / 10000000) % 100) .ToString("d2") + " B";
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
