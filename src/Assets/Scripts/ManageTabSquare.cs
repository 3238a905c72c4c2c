/*
 * Each list entry shows an employee. Its manage button fills the shared ManageInfoPanels with this
 * tab and slides the panel in.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ManageTabSquare : MonoBehaviour
{
    public TMP_Text title;
    public TMP_Text occupation;
    public TMP_Text level;
    public TMP_Text salary;
    public Button manage;
    public Employee employee;
    public ManageInfoPanels manageInfoPanels;

    // Start is called before the first frame update
    public void Start()
    {
        // The panel component is found on the scene object named "ManageInfo" at Start, so that
        // object must exist when the tab starts.
        manageInfoPanels = GameObject.Find("ManageInfo").GetComponent<ManageInfoPanels>();

        manage.onClick.AddListener(() =>
        {
            AudioManager.audioInstance.PlayButtonSound();

            manageInfoPanels.SetTextPanel(this);
            manageInfoPanels.ActivateManagePanel();
        });
    }
}
