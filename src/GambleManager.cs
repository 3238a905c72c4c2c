/*
 * Runs a bet-and-reveal gamble screen. BetMoney checks the typed stake, PlayGame rolls a weighted
 * outcome, and SetResult writes the result texts and settles money through GameManager straight
 * away, before any animation runs. A fade-in of animatePanel then starts AnimateSevenText, whose
 * staggered flips show resultPanel and fade the cover away. currentBet keeps the last accepted
 * stake so ReBet can replay it. jackpotAnimate, set by SetResult, tells Update to cycle the rarity
 * text's color, and FormatMoneyString shortens amounts for every label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GambleManager : MonoBehaviour
{
    [SerializeField] private TMP_Text titleText;
    [SerializeField] private TMP_Text balanceText;

    [SerializeField] private TMP_Text inputBetTextPlaceholder;

    [SerializeField] private TMP_Text rarityResultText;
    [SerializeField] private TMP_Text timesBetResultText;
    [SerializeField] private TMP_Text outcomeResultText;

    [SerializeField] private TMP_Text betAgainResultText;

    [SerializeField] private TMP_InputField inputBetText;

    /// <summary>
    /// Flipped by AnimateSevenText, which indexes elements 0 to 2, so at least three are needed.
    /// </summary>
    [SerializeField] RectTransform[] sevens;

    /// <summary>
    /// Set only by SetResult: true after a jackpot, false after every other outcome, and read each
    /// frame by Update.
    /// </summary>
    [SerializeField] bool jackpotAnimate;

    [SerializeField] CanvasGroup animatePanel;
    [SerializeField] GameObject resultPanel;
    /// <summary>
    /// Last stake accepted by BetMoney; ReBet checks it against the current balance again before
    /// reusing it.
    /// </summary>
    [SerializeField] long currentBet;

    private void OnEnable()
    {
        // Refreshes the balance each time the screen is enabled, so money changes made elsewhere
        // show on return.
        SetBalanceText();
    }

    private void Update()
    {
        titleText.color = AnimatedColor();
        // The rarity text keeps the fixed color SetResult gave it unless the last result was a
        // jackpot, which sets no color of its own.
        if(jackpotAnimate == true)
            rarityResultText.color = AnimatedColor();
    }

    public void SetBalanceText()
    {
        balanceText.text = "Your fortune stands at : " + FormatMoneyString(GameManager.gameInstance.GetMoney());
    }

    public void AnimateSevenText()
    {
        // Each seven turns about its x axis from -90 to 90 degrees in 0.75 s. The 0.15 s and 0.3 s
        // delays stagger them, so they finish at 0.75, 0.9 and 1.05 s.
        LeanTween.value(sevens[0].gameObject, -90, 90, 0.75f)
            .setOnUpdate((float value) =>
            {
                sevens[0].localRotation = Quaternion.Euler(value, 0f, 0f);
            })
            .setEaseInOutCubic()
            .setOnComplete(() =>
            {
                sevens[0].localRotation = Quaternion.Euler(90f, 0f, 0f);
                // The result panel appears when the first seven lands, while the other two are
                // still turning.
                resultPanel.SetActive(true);
            });

        LeanTween.value(sevens[1].gameObject, -90, 90, 0.75f)
            .setOnUpdate((float value) =>
            {
                sevens[1].localRotation = Quaternion.Euler(value, 0f, 0f);
            })
            .setEaseInOutCubic()
            .setDelay(0.15f)
            .setOnComplete(() =>
            {
                sevens[1].localRotation = Quaternion.Euler(90f, 0f, 0f);
            });

        LeanTween.value(sevens[2].gameObject, -90, 90, 0.75f)
            .setOnUpdate((float value) =>
            {
                sevens[2].localRotation = Quaternion.Euler(value, 0f, 0f);
            })
            .setEaseInOutCubic()
            .setDelay(0.3f)
            .setOnComplete(() =>
            {
                sevens[2].localRotation = Quaternion.Euler(90f, 0f, 0f);
                // Only the last seven's completion fades the cover out, then deactivates it so it
                // no longer sits over the screen.
                LeanTween.alphaCanvas(animatePanel, 0f, 0.3f).setEaseOutExpo().setOnComplete(() =>
                {
                    animatePanel.gameObject.SetActive(false);
                });
            });

        
    }

    public void BetMoney()
    {
        // Any text that isn't a whole number within long range goes to the Invalid Bet branch.
        if (long.TryParse(inputBetText.text, out long bet))
        {
            // Accepted stakes run from 100 up to the whole current balance. With 5000 held, 100
            // and 5000 pass, but 99 and 5001 don't.
            if (bet >= 100 && bet <= GameManager.gameInstance.GetMoney())
            {
                inputBetText.text = "";
                inputBetTextPlaceholder.text = "Enter Bet\n(min 100)";
                // Money and result texts change here, before the cover fades in, so the animation
                // only reveals an outcome that is already settled.
                PlayGame(bet);
                currentBet = bet;
                animatePanel.alpha = 0;
                animatePanel.gameObject.SetActive(true);
                // The flip sequence starts only once the cover is fully opaque.
                LeanTween.alphaCanvas(animatePanel, 1f, 0.3f).setEaseOutExpo().setOnComplete(AnimateSevenText);
            }
            else
            {
                inputBetText.text = "";
                inputBetTextPlaceholder.text = "Bet too big or too small";
            }
        }
        else
        {
            inputBetText.text = "";
            inputBetTextPlaceholder.text = "Invalid Bet";
        }
    }

    public void ReBet()
    {
        // The balance may have dropped since the last bet, so the stored stake is checked again.
        // If it no longer fits, the result panel closes instead.
        if (currentBet >= 100 && currentBet <= GameManager.gameInstance.GetMoney())
        {
            animatePanel.alpha = 0;
            animatePanel.gameObject.SetActive(true);
            LeanTween.alphaCanvas(animatePanel, 1f, 0.3f).setEaseOutExpo().setOnComplete(() => {
                AnimateSevenText();
                // Runs right after the flips start, so the result texts are written 0.75 s before
                // the first flip shows the result panel.
                PlayGame(currentBet);
            });
            
        }   
        else
            ReturnToMenu();  
    }

    public void ReturnToMenu()
    {
        SetBalanceText();
        resultPanel.SetActive(false);
    }

    public void PlayGame(long bet)
    {
        // Random.Range with ints excludes the upper bound, so outcome is 1 to 1000 inclusive.
        int outcome = Random.Range(1, 1001);

        // The thresholds give, out of 1000: 650 lose, 200 push, 100 common, 45 rare, 4 super rare
        // and 1 jackpot. That is 65%, 20%, 10%, 4.5%, 0.4% and 0.1%.
        if (outcome <= 650)
            SetResult(0, bet);
        else if (outcome <= 850)
            SetResult(1, bet);
        else if (outcome <= 950)
            SetResult(2, bet);
        else if (outcome <= 995)
            SetResult(3, bet);
        else if (outcome <= 999)
            SetResult(4, bet);
        else if (outcome <= 1000)
            SetResult(5, bet);
    }

    public void SetResult(int outcome, long bet)
    {
        // Cleared first so a jackpot's color cycling stops on the next result.
        jackpotAnimate = false;

        switch (outcome)
        {
            case 0:
                rarityResultText.text = "Lost";
                rarityResultText.color = new Color(1f, 0f, 0f);
                timesBetResultText.text = "x0";
                outcomeResultText.text = "-" + FormatMoneyString(bet);

                betAgainResultText.text = "bet again sum (" + FormatMoneyString(bet) + ")";

                // A loss removes the stake, while the winning cases add only the profit, so the
                // stake itself is not moved on a win.
                GameManager.gameInstance.RemoveMoney(bet);
                break;
            case 1:
                rarityResultText.text = "Play Again";
                rarityResultText.color = new Color(1f, 1f, 1f);
                timesBetResultText.text = "x1";
                outcomeResultText.text = "+0";

                betAgainResultText.text = "bet again sum (" + FormatMoneyString(bet) + ")";
                break;
            case 2:
                rarityResultText.text = "Common";
                rarityResultText.color = new Color(0.3f, 1f, 0.9f);
                timesBetResultText.text = "x1.2";
                // Profit is bet × 0.2 in decimal, rounded by Math.Round's default to-even rule. A
                // bet of 101 gives 20.2, rounded to 20; a bet of 150 gives 30.
                outcomeResultText.text =  "+" + FormatMoneyString((long)System.Math.Round(bet * 1.2m - bet));

                betAgainResultText.text = "bet again sum (" + FormatMoneyString(bet) + ")";

                GameManager.gameInstance.AddMoney((long)System.Math.Round(bet * 1.2m - bet));
                break;
            case 3:
                rarityResultText.text = "Rare";
                rarityResultText.color = new Color(0f, 0.4f, 1f);
                timesBetResultText.text = "x1.5";
                // A bet of 105 gives 157.5 - 105 = 52.5, which the to-even rounding turns into 52.
                outcomeResultText.text = "+" + FormatMoneyString((long)System.Math.Round(bet * 1.5m - bet));

                betAgainResultText.text = "bet again sum (" + FormatMoneyString(bet) + ")";

                GameManager.gameInstance.AddMoney((long)System.Math.Round(bet * 1.5m - bet));
                break;
            case 4:
                rarityResultText.text = "Super Rare";
                rarityResultText.color = new Color(0.7f, 0f, 1f);
                timesBetResultText.text = "x2";
                // Whole multipliers stay in long arithmetic. Profit is one stake, so a 300 bet
                // adds 300.
                outcomeResultText.text = "+" + FormatMoneyString(bet * 2 - bet);

                betAgainResultText.text = "bet again sum (" + FormatMoneyString(bet) + ")";

                GameManager.gameInstance.AddMoney(bet * 2 - bet);
                break;
            case 5:
                rarityResultText.text = "Jackpot!";
                jackpotAnimate = true;
                timesBetResultText.text = "x5";
                // Profit is four stakes: a 1000 bet adds 4000, shown as 4.00 K.
                outcomeResultText.text = "+" + FormatMoneyString(bet * 5 - bet);
                
                betAgainResultText.text = "bet again sum (" + FormatMoneyString(bet) + ")";

                GameManager.gameInstance.AddMoney(bet * 5 - bet);
                break;
            default:
                break;
        }
    }

    public string FormatMoneyString(long money)
    {
        // Values are cut to two decimals, not rounded. For 1234567, the whole part is 1 and
        // (1234567 / 10000) % 100 = 23, giving 1.23 M. Amounts of 999 or less, negatives included,
        // fall through to plain digits.
        if (money >= 1000000000)
        {
            return $"{money / 1000000000}.{(money / 10000000) % 100:d2} B";
        }
        else if (money >= 1000000)
        {
            return $"{money / 1000000}.{(money / 10000) % 100:d2} M";
        }
        else if (money >= 1000)
        {
            return $"{money / 1000}.{(money / 10) % 100:d2} K";
        }

        return money.ToString();
    }

    private Color AnimatedColor()
    {
        float speed = 2f;
        // Three sine waves with a period of π seconds, offset by a quarter and a half cycle. Red
        // and blue always sum to 1, so the color cycles through hues and never reaches black.
        float t = (Mathf.Sin(Time.time * speed) * 0.5f + 0.5f);
        float t2 = (Mathf.Sin(Time.time * speed + Mathf.PI / 2) * 0.5f + 0.5f);
        float t3 = (Mathf.Sin(Time.time * speed + Mathf.PI) * 0.5f + 0.5f);

        Color targetColor = new Color(t, t2, t3);

        return targetColor;

    }

}
