/*
 * Hover effects for a button label found among the object's children at Start: an underline, a ">
 * " prefix, or upper/lower case, each paired with a method that undoes it.
 */
using UnityEngine;
using TMPro;

public class ButtonAnimation : MonoBehaviour
{
    public TMP_Text text;

    private void Start()
    {
        text = GetComponentInChildren<TMP_Text>();
    }

    // animations
    public void Hover()
    {
        text.fontStyle = FontStyles.Underline;
    }
    public void UnHover()
    {
        text.fontStyle = FontStyles.Normal;
    }
    public void Hover1()
    {
        text.text = "> " + text.text;
    }
    public void UnHover1()
    {
        // Drops the two leading characters on each pass while "> " appears anywhere, so prefixes
        // stacked by repeated hovers are all removed.
        while (text.text.Contains("> "))
        {
            text.text = text.text.Substring(2);
        }
    }
    public void Hover2()
    {
        text.fontStyle = FontStyles.UpperCase;
    }
    public void UnHover2()
    {
        text.fontStyle = FontStyles.LowerCase;
    }
}
