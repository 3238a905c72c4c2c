/*
 * Drives a bank screen where the player moves money between GameManager.gameInstance.money and
 * moneyDeposited. DepositMoney checks and charges deposits. For withdrawals, UpdateInHandText
 * works out the amounts and a canWithdraw flag while the player types, and WithdrawMoney then
 * applies them. SetText refreshes the balance, the latest change and the field placeholders from
 * the shared GameManager state when the object is enabled and after each transaction.
 * ActivatePanel shows one entry of panels and hides the others.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BankManager : MonoBehaviour
{
    [SerializeField] GameObject[] panels;
    [SerializeField] TMP_Text currentlyDepositedText, latestChangeText, depositFieldPlaceholderText;
    [SerializeField] TMP_Text transactionTypeResultText, balanceResultText;
    [SerializeField] TMP_Text inHandWithdrawText, withdrawFieldPlaceholderText;
    [SerializeField] TMP_InputField depositField, withdrawField;
    /// <summary>
    /// Set only by UpdateInHandText; WithdrawMoney does nothing while it is false.
    /// </summary>
    [SerializeField] bool canWithdraw;
    /// <summary>
    /// moneyToWithdraw is the amount paid out after the 15% fee and moneyToWithdrawFromGame is the
    /// full typed amount taken from the deposit; typing 1000 gives 850 and 1000.
    /// </summary>
    [SerializeField] int moneyToWithdraw, moneyToWithdrawFromGame;

    private void OnEnable()
    {
        // Refreshes the texts each time the bank object is enabled, so they match GameManager
        // values changed elsewhere.
        SetText();
    }
    private void Update()
    {
    }
    public void DepositMoney()
    {
        int moneyToDeposit;
        // Text that is not a number, or is out of int range, clears the field and shows the reason
        // in the placeholder instead of depositing.
        if (int.TryParse(depositField.text, out moneyToDeposit)) { } else {
            depositField.text = "";
            depositFieldPlaceholderText.text = "! Invalid Input !\nNumber Should Be Under 1M";
            return;
        }
        if (moneyToDeposit > GameManager.gameInstance.money) {
            depositField.text = "";
            depositFieldPlaceholderText.text = "! Not Enough Funds !";
            return;
        }
        // The limits apply to the amount including the 5% fee, so 1050 is the smallest deposit and
        // credits 1000.
        if (moneyToDeposit < 1050) {
            depositField.text = "";
            depositFieldPlaceholderText.text = "! Deposit Too Small !\nMin. $1050 Fee Incl.";
            return;
        }
        if (moneyToDeposit > 50000) {
            depositField.text = "";
            depositFieldPlaceholderText.text = "! Deposit Too Big !\nMax. $50k Fee Incl.";
            return;
        }
            GameManager.gameInstance.RemoveMoney(moneyToDeposit);
            // The whole amount leaves money but only amount / 1.05 is credited, rounded; 2100
            // removes 2100 and credits 2000.
            GameManager.gameInstance.moneyDeposited += Mathf.RoundToInt(moneyToDeposit / 1.05f);
            depositField.text = "";
        SetText();

        transactionTypeResultText.text = "Deposit Successful";
        balanceResultText.text = "Final Balance :\n" + FormatMoneyString(GameManager.gameInstance.money);

        // Same range check as in WithdrawMoney: a balance above 500 and at most 1,000,000 sets
        // trackDaysBank, and it is never cleared here.
        if (GameManager.gameInstance.moneyDeposited > 500 && GameManager.gameInstance.moneyDeposited <= 1000000) {
            GameManager.gameInstance.trackDaysBank = true;
        }

        ActivatePanel(4);
    }

    public void SetText()
    {
        currentlyDepositedText.text = "Currently Deposited :\n" + FormatMoneyString(GameManager.gameInstance.moneyDeposited);

        // Zero is shown plain, 1 or more in green, and below 1 in red.
        if (GameManager.gameInstance.latestChangeBank == 0)
        {
            latestChangeText.text = "(0)";
        }
        else if (GameManager.gameInstance.latestChangeBank >= 1)
        {
            latestChangeText.text = "<color=#51FF59>+(*" + GameManager.gameInstance.latestChangeBank.ToString() + ")</color>";
        }
        else if (GameManager.gameInstance.latestChangeBank < 1)
        {
            latestChangeText.text = "<color=#FF4443>-(*" + GameManager.gameInstance.latestChangeBank.ToString() + ")</color>";
        }

        if (GameManager.gameInstance.money >= 1050)
        {
            depositField.interactable = true;
            // 47619 is about 50000 / 1.05, so above it the 50k cap limits the deposit rather than
            // the player's money.
            if (GameManager.gameInstance.money >= 47619)
            {
                depositFieldPlaceholderText.text = "Can Deposit / 5% fee" + "\n(MAX 50k)- fee incl.";
            }
            else
            {
                depositFieldPlaceholderText.text = "Can Deposit / 5% fee" + "\n(MAX " + FormatMoneyString(GameManager.gameInstance.money) + ")- fee incl.";
            }
        } else
        {
            depositFieldPlaceholderText.text = "Can't Deposit / 5% fee" + "\n(MAX NULL)- fee incl.";
            depositField.interactable = false;
        }

        // 500 must stay in the account, so the maximum shown is moneyDeposited - 500.
        if (GameManager.gameInstance.moneyDeposited > 500)
        {
            withdrawFieldPlaceholderText.text = "Available - " + FormatMoneyString(GameManager.gameInstance.moneyDeposited) + " / fee 15%" + "\n(MAX " + FormatMoneyString(GameManager.gameInstance.moneyDeposited - 500) + ")- fee incl.";
        } else
        {
            withdrawFieldPlaceholderText.text = "Available - !0! / fee 15%" + "\n(MAX 0)- fee incl.";
        }
    }

    public void UpdateInHandText(string moneyToUpdate)
    {
        int moneyToWithdrawSet;
        // The checks run in order and later ones overwrite earlier results, so a negative number
        // passes the size check first and is then rejected below.
        if (int.TryParse(moneyToUpdate, out moneyToWithdrawSet)) {
            if (moneyToWithdrawSet > GameManager.gameInstance.moneyDeposited - 500)
            {
                inHandWithdrawText.text = "Sum too big, 500 must remain in account";
                moneyToWithdraw = 0;
                moneyToWithdrawFromGame = 0;
                canWithdraw = false;
            }
            else
            {
                // The payout keeps 85% of the typed amount, rounded; 1001 gives 851 in hand.
                inHandWithdrawText.text = "In hand : " + FormatMoneyString(Mathf.RoundToInt(moneyToWithdrawSet * 0.85f));
                moneyToWithdraw = Mathf.RoundToInt(moneyToWithdrawSet * 0.85f);
                moneyToWithdrawFromGame = moneyToWithdrawSet;
                canWithdraw = true;
            }
            if (moneyToWithdrawSet < 0) {
                inHandWithdrawText.text = "Invalid Input";
                moneyToWithdraw = 0;
                moneyToWithdrawFromGame = 0;
                canWithdraw = false;
            }
        } else {
            inHandWithdrawText.text = "Invalid Input";
            moneyToWithdraw = 0;
            moneyToWithdrawFromGame = 0;
            canWithdraw = false;
        }
        // Empty text fails TryParse, and this resets the label to its blank prompt instead of
        // showing Invalid Input.
        if (moneyToUpdate == "") {
            inHandWithdrawText.text = "In hand :";
            moneyToWithdraw = 0;
            moneyToWithdrawFromGame = 0;
            canWithdraw = false;
        }
    }

    public void WithdrawMoney()
    {
        if (canWithdraw)
        {
            // Applies the amounts stored by UpdateInHandText; the fee is the difference between
            // them.
            GameManager.gameInstance.AddMoney(moneyToWithdraw);
            GameManager.gameInstance.moneyDeposited -= moneyToWithdrawFromGame;

            // Resets the entry UI before SetText recomputes the placeholders from the new
            // balances.
            withdrawField.text = "";
            inHandWithdrawText.text = "In hand :";
            SetText();

            transactionTypeResultText.text = "Withdraw Successful";
            balanceResultText.text = "Final Balance :\n" + FormatMoneyString(GameManager.gameInstance.money);

            if (GameManager.gameInstance.moneyDeposited > 500 && GameManager.gameInstance.moneyDeposited <= 1000000)
            {
                GameManager.gameInstance.trackDaysBank = true;
            }

            ActivatePanel(4);
        }
    }

    /// <summary>
    /// Hides every panel first so only the requested index stays active; the index must be within
    /// panels.
    /// </summary>
    public void ActivatePanel(int panelToActivate)
    {
        DeactivatePanels();
        panels[panelToActivate].SetActive(true);
    }

    public void DeactivatePanels()
    {
        foreach (GameObject panel in panels)
        {
            panel.SetActive(false);
        }
    }

    /// <summary>
    /// Truncates to two decimals. For 1234567 the whole part is 1 and (1234567 / 10000) % 100 = 23,
    /// giving "1.23 M". Values under 1000, including negatives, print in full.
    /// </summary>
    public string FormatMoneyString(long money)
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
        return money.ToString();
    }
}
