using UnityEngine;

/// <summary>
/// Tilts and enlarges the seal while the pointer is over it and drives the shader's effect values.
/// </summary>
public class QualitySealEffect : MonoBehaviour
{
    [SerializeField] private Camera cam;
    [SerializeField] private RectTransform seal;
    [SerializeField] private RectTransform sealPosition;
    [SerializeField] private Material sealMaterial;
    private Vector2 mousePos;
    private bool enteredanim;

    // Update is called once per frame
    void Update()
    {
        //We get the mouse position in the RectTransform
        mousePos = Input.mousePosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(sealPosition, mousePos, cam, out mousePos);
        // Maps a 100-unit square centred on the pivot to 0..1; local (-50, 50) becomes (0, 1).
        mousePos = new Vector2((mousePos.x + 50) / 100, (mousePos.y + 50) / 100);

        //We rotate and update the shader depending if the mouse is still inside the range of the UI object
        if(mousePos.x <= 1 && mousePos.x >= 0 && mousePos.y >= 0 && mousePos.y <= 1)
        {
            // Scale tweens start only on entering or leaving, not again on every frame.
            if (!enteredanim)
            {
                LeanTween.cancel(seal);
                LeanTween.scale(seal, new Vector3(1.8f, 1.8f, 1.8f), 0.5f).setEaseOutExpo();
            }
            enteredanim = true;
            seal.localRotation = Quaternion.Euler(Mathf.Lerp(-25, 25, mousePos.y), Mathf.Lerp(25, -25, mousePos.x), 0);
            sealMaterial.SetFloat("_effect", 1);
            // The two lerps add up to -50..50, so (+50)/100 gives 0..1, mapped to 130..-80; the
            // centre gives 0.5 and so 25.
            sealMaterial.SetFloat("_position", Mathf.Lerp(130, -80 , (Mathf.Lerp(25, -25, mousePos.y) + Mathf.Lerp(-25, 25, mousePos.x) + 50)/ 100));
        }
        else
        {
            if (enteredanim)
            {
                LeanTween.cancel(seal);
                LeanTween.scale(seal, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEaseOutExpo();
            }
            enteredanim = false;
            seal.localRotation = Quaternion.Euler(0, 0, 0);
            sealMaterial.SetFloat("_effect", 0);
        }
    }
}
