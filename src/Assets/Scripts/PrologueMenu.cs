/*
 * Plays an intro sequence of text prompts, then walks through the name-entry menus before loading
 * the "Game" scene. UpdatePrompt hides each visible character of a prompt by lowering its four
 * vertices and zeroing their alpha, then starts staggered tweens that raise and fade them back in.
 * Update writes those tweened arrays into the text mesh every frame while the tweens run. Once a
 * prompt has finished, Update starts a looping blink of the continue text and waits for a key
 * press to advance. After the last prompt, ActivateMenu shows the name menu, CheckInput enables or
 * disables its button, and StartGame fades through the remaining menus, saves, and loads the next
 * scene.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PrologueMenu : MonoBehaviour
{
    /// <summary>
    /// Shown in order, indexed by currentPrompt.
    /// </summary>
    [SerializeField] private string[] prompts;
    [SerializeField] private TMP_Text mainText;
    [SerializeField] private TMP_Text continueText;
    /// <summary>
    /// Mesh, vertices and colors are working data: tween callbacks edit the arrays and Update
    /// copies them back into the mesh.
    /// </summary>
    private Mesh mesh;
    private Vector3[] vertices;
    private Color[] colors;
    /// <summary>
    /// Distance each character starts below its final position before it rises back into place.
    /// </summary>
    [SerializeField] private int offset;
    [SerializeField] private int currentPrompt;
    /// <summary>
    /// Stays 0 while prompts play; ActivateMenu raises it so Update stops restarting the continue
    /// blink.
    /// </summary>
    [SerializeField] private int currentMenu;
    /// <summary>
    /// Index 0 holds the prompts, 1 the name entry, and 2 and 3 are shown in turn by StartGame.
    /// </summary>
    [SerializeField] private GameObject[] menus;
    /// <summary>
    /// True from UpdatePrompt until no tweens remain on this GameObject; key presses are ignored
    /// while it is set.
    /// </summary>
    [SerializeField] private bool animatingMain;
    [SerializeField] private bool animatingContinue;
    [SerializeField] private TMP_InputField inputField;
    [SerializeField] private Button button;

    private void Start()
    {
        mesh = mainText.mesh;
        UpdatePrompt(currentPrompt);
        button.onClick.AddListener(() => { AudioManager.audioInstance.ChangeSoundTracks(); });
    }


    private void Update()
    {
        if (animatingMain)
        {
            // Tween callbacks only change the cached arrays, so the movement becomes visible only
            // when they are written back and SetMesh is called each frame.
            mesh.vertices = vertices;
            mesh.colors = colors;

            mainText.canvasRenderer.SetMesh(mesh);
        }
        else if(!animatingContinue && currentMenu == 0)
        {
            AnimateContinue();
        }
        else if(animatingContinue && Input.anyKeyDown && !Input.GetKeyDown(KeyCode.Mouse0) && !Input.GetKeyDown(KeyCode.Mouse1))
        {
            // Left and right clicks are excluded above, so only other keys advance. The tweens are
            // cancelled before alpha is zeroed so a pending fade cannot bring the text back.
            animatingContinue = false;
            LeanTween.cancel(continueText.gameObject);
            continueText.GetComponent<CanvasGroup>().alpha = 0;
            currentPrompt++;

            // With 3 prompts, currentPrompt reaching 3 opens the menu instead of indexing past the
            // array.
            if (currentPrompt > prompts.Length - 1)
            {
                ActivateMenu();
            }
            else
            {
                UpdatePrompt(currentPrompt);
            }
        }
        // Runs every frame after the branches above. animatingMain turns false once the last
        // per-character tween on this GameObject ends, which lets the blink start on the next
        // frame.
        if (!LeanTween.isTweening(gameObject))
        {
            animatingMain = false;
        }
    }

    private void UpdatePrompt(int promptIndex)
    {
        animatingMain = true;
        // Keeps the text hidden while the new string is drawn unanimated for one mesh update.
        mainText.GetComponent<CanvasGroup>().alpha = 0;
        mainText.text = prompts[promptIndex];
        string noBreakLineString = mainText.text.Replace("<br>", "");

        //We get the value of characters in the text that are not spaces 
        int characterCount = 0;
        // "Hi<br>there" counts 7 characters, so 28 vertices are lowered and hidden below.
        foreach(char i in noBreakLineString)
        {
            if(i != ' ')
            {
                characterCount++;
            }
        }

        //After changing the Text we need to get the new mesh data in order for the script to get the updated vertices and colors from the mesh.
        mainText.ForceMeshUpdate();
        // The mesh is fetched again after ForceMeshUpdate so the arrays match the new text.
        mesh = mainText.mesh;
        vertices = mesh.vertices;
        colors = mesh.colors;

        //We properly position the vertices offset and alpha the colors alpha so they are hidden
        //We can multiply the characterCount with 4 because all characters are squares which means they have 4 corners
        for (int v = 0; v < characterCount * 4; v++)
        {
            // The rise tween adds exactly offset back, which returns each vertex to its rendered
            // position.
            vertices[v].y -= offset;
            colors[v].a = 0;
        }

        //We show the main prompt text again
        mainText.GetComponent<CanvasGroup>().alpha = 1;
        // Each character starts 0.1 s after the one before it. With 7 characters, the last starts
        // at 0.6 s, is opaque at 0.9 s and finishes rising at 1.1 s.
        float nextCharDelay = 0;
        for (int i = 0; i < characterCount * 4; i += 4)
        {
            float initValue = 0;
            // A C# for-loop variable is shared by every closure, so without this copy all
            // callbacks would read the final i.
            int currentIndex = i;
            // Rises from 0 to offset over 0.5 s and plays one type sound when each character's
            // rise starts.
            LeanTween.value(gameObject, 0, offset, 0.5f).setEaseOutExpo().setDelay(nextCharDelay).setOnUpdate((float value) =>
            {
                //When we animate the vertices we need to set up in a way that when we return the vertices its
                //the same as before no matter the amount of time they have been animated.
                vertices[currentIndex].y += value - initValue;
                vertices[currentIndex + 1].y += value - initValue;
                vertices[currentIndex + 2].y += value - initValue;
                vertices[currentIndex + 3].y += value - initValue;
                // Only the change since the last callback is added. Values 0, 3 and 10 add 3 and
                // then 7, so the total equals offset whatever the frame timing.
                initValue = value;
            }).setOnStart(AudioManager.audioInstance.PlayTypeSound);

            // The fade lasts 0.3 s, shorter than the 0.5 s rise, so each character is opaque
            // before it settles.
            LeanTween.value(gameObject, 0, 1, 0.3f).setEaseOutExpo().setDelay(nextCharDelay).setOnUpdate((float value) =>
            {
                colors[currentIndex].a = value;
                colors[currentIndex + 1].a = value;
                colors[currentIndex + 2].a = value;
                colors[currentIndex + 3].a = value;
            });

            nextCharDelay += 0.1f;
        }
    }

    private void ActivateMenu()
    {
        // currentMenu is no longer 0, which stops Update from restarting the continue blink.
        currentMenu++;
        menus[0].SetActive(false);
        menus[1].GetComponent<CanvasGroup>().alpha = 0;
        menus[1].SetActive(true);
        // Fades the name menu in over 3 s with its button disabled until CheckInput accepts a
        // name.
        LeanTween.alphaCanvas(menus[1].GetComponent<CanvasGroup>(), 1, 3).setEaseOutExpo();
        button.interactable = false;
    }

    public void CheckInput(string input)
    {
        // Rejects text that contains "inc." or has fewer than 3 or more than 15 characters; "Ab"
        // disables the button and "Bolt" enables it.
        if(input.Contains("inc.") || input.Length < 3 || input.Length > 15)
        {
            button.interactable = false;
        }
        else
        {
            button.interactable = true;
        }
    }

    public void StartGame()
    {
        // Read here so the later completion callback uses the name as it was at click time.
        string companyName = inputField.text;
        LeanTween.alphaCanvas(menus[1].GetComponent<CanvasGroup>(), 0, 1).setEaseOutExpo().setOnComplete(()=>{menus[1].SetActive(false);});
        menus[2].GetComponent<CanvasGroup>().alpha = 0;
        menus[2].SetActive(true);
        // The save runs only once menus[2] has finished its 1 s fade-in.
        LeanTween.alphaCanvas(menus[2].GetComponent<CanvasGroup>(), 1, 1).setEaseOutExpo().setOnComplete(()=>{InitGame(companyName);});
        // Waits a random 3 to 8 s, which is always longer than the 1 s fade that triggers the
        // save, before fading in menus[3] and loading "Game".
        LeanTween.delayedCall(Random.Range(3f, 8f), () =>{
            menus[3].SetActive(true);
            LeanTween.alphaCanvas(menus[3].GetComponent<CanvasGroup>(), 1, 1.5f).setEaseOutExpo().setOnComplete(() => {SceneManager.LoadScene("Game");});
        });
    }

    private void InitGame(string name)
    {
        // "Bolt" is stored as "Bolt inc."; because CheckInput rejects "inc.", the suffix is not
        // doubled.
        GameManager.gameInstance.companyName = name + " inc.";
        SaveManager.saveInstance.SaveGame();
    }

    private void AnimateContinue()
    {
        animatingContinue = true;
        // The fade-in runs from 0.25 to 1.25 s and the fade-out from 1.25 to 2.25 s. Its
        // completion calls this method again, so the blink repeats every 2.25 s until Update
        // cancels it.
        LeanTween.alphaCanvas(continueText.GetComponent<CanvasGroup>(), 1, 1).setEaseOutExpo().setDelay(0.25f);
        LeanTween.alphaCanvas(continueText.GetComponent<CanvasGroup>(), 0, 1).setEaseInExpo().setDelay(1.25f).setOnComplete(AnimateContinue);
    }
}
