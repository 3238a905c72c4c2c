/*
 * Holds the labels and buttons of one candidate tab and passes its two button clicks on to
 * HireMenu, playing the button sound first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HireTabSquare : MonoBehaviour
{
    public TMP_Text title;
    public TMP_Text occupation;
    public TMP_Text level;
    public TMP_Text salary;
    public Button hire;
    public Button more;
    public Employee employee;
    public HireMenu hireMenu;

    /// <summary>
    /// Awake runs inside Instantiate, before HireMenu sets employee and hireMenu. This still works
    /// because the delegates read those fields only when a button is clicked.
    /// </summary>
    public void Awake()
    {
        hire.onClick.AddListener(delegate ()
        {
            AudioManager.audioInstance.PlayButtonSound();
            hireMenu.ConfirmHire(this);
        });
        more.onClick.AddListener(delegate ()
        {
            AudioManager.audioInstance.PlayButtonSound();
            hireMenu.OpenHireInfo(this);
        });
    }
}
