/*
 * Switches between fading panels. ActivatePanel hides all panels and fades the chosen one in;
 * DeactivatePanel fades one panel out and then hides all of them.
 */
using UnityEngine;

public class InvestManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] panels;

    // Start is called before the first frame update
    void Start()
    {
        // Panels start fully transparent, so the first ActivatePanel fades in from zero.
        foreach( GameObject i in panels)
        {
            i.GetComponent<CanvasGroup>().alpha = 0;
        }    
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void ActivatePanel(int panelToActivate)
    {
        // Cancelling the running tweens stops a pending fade-out from finishing later and calling
        // DeactivatePanels, which would hide the newly shown panel.
        foreach (GameObject i in panels)
            LeanTween.cancel(i);
        DeactivatePanels();
        panels[panelToActivate].SetActive(true);
        AnimatePanel(0, panelToActivate);
    }
    public void DeactivatePanel(int panelToDeactivate)
    {
        AnimatePanel(1, panelToDeactivate);
    }
    private void AnimatePanel(int section, int panelToAnimate)
    {
        switch(section)
        {
            case 0:
                LeanTween.alphaCanvas(panels[panelToAnimate].GetComponent<CanvasGroup>(), 1, 0.5f).setEaseOutExpo();
                break;
            case 1:
                // When the fade finishes, every panel is deactivated, not just the one that faded.
                LeanTween.alphaCanvas(panels[panelToAnimate].GetComponent<CanvasGroup>(), 0, 0.5f).setEaseOutExpo().setOnComplete(DeactivatePanels);
                break;
        }
    }
    public void DeactivatePanels()
    {
        foreach (GameObject i in panels)
        {
            i.SetActive(false);
        }
    }
}
