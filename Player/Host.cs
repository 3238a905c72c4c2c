// The console player: does the Unity player's part. It starts the game at "Logo Screen", runs the frames
// (60 a second in `wait`, one after every other command), hands the user's input to the game and prints
// what the screen shows, as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds no state of its own: every command acts on the static Engine, so one Host drives the whole
/// game, and a new Host restarts the game through Engine.Start.
/// </summary>
public class Host
{
    /// <summary>
    /// One frame's length. `wait` turns seconds into a count of these frames, and every other
    /// non-empty command moves the game on by exactly one.
    /// </summary>
    const float FrameTime = 1f / 60;

    /// <summary>
    /// Scenes.Register is called before Engine.Start, which builds "Logo Screen" from
    /// Engine.sceneBuilders. The one frame after it gives the new scripts their Start and a first
    /// Update before any command is read.
    /// </summary>
    public Host(string dataPath)
    {
        Scenes.Register();
        Engine.Start(dataPath, "Logo Screen");
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Becomes true once Application.Quit has set Engine.quitRequested. Program then stops reading
    /// input, and `wait` stops early.
    /// </summary>
    public bool Quit => Engine.quitRequested;

    /// <summary>
    /// The first word picks the command and the rest of the line, spaces kept, is its argument, so
    /// "type Name Ann Lee" gives "type" and "Name Ann Lee". A blank line does nothing, not even a
    /// frame. Pending Starts run before the command so that scripts activated at the end of the
    /// last frame, such as those of a newly loaded scene, are started before they meet input.
    /// </summary>
    public string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        string rest = words.Length > 1 ? words[1] : "";
        Engine.StartPending();
        string output = Command(words[0], rest);
        if (words[0] != "wait")
            Engine.Frame(FrameTime);
        return output;
    }

    string Command(string command, string rest)
    {
        switch (command)
        {
            case "show":
                // With no argument it lists every active object; with a name, only that object and
                // its active descendants.
                return rest == "" ? Show(null) : With(rest, Show);
            case "where":
                // Values are local, relative to the parent, and the rotation is given as Euler
                // angles.
                return With(rest, o => $"{Path(o)}: position {o.transform.localPosition} scale {o.transform.localScale} rotation {o.transform.localRotation.eulerAngles}");
            case "click":
                return With(rest, o =>
                {
                    Button button = o.GetComponent<Button>();
                    if (button == null || !button.interactable)
                        return $"{rest} can't be clicked";
                    // A pointer could not reach a button inside a CanvasGroup that blocks no
                    // raycasts, or one lying under a raycast image drawn later, so such a click is
                    // refused.
                    if (Cover(o) is GameObject cover)
                        return $"{rest} can't be clicked: {Path(cover)} blocks the pointer";
                    // Mouse0 goes into the key set before the handler runs. Scripts that read
                    // GetKeyDown(Mouse0) or anyKeyDown in the Update of the frame that Run adds
                    // then also see a click. The set is cleared after that frame.
                    Engine.PressKey(KeyCode.Mouse0);
                    button.onClick.Invoke();
                    return "";
                });
            case "type":
                // Only the first word names the field, so a name with spaces can't be used here.
                // The remainder, spaces kept, becomes the text, and no remainder empties the
                // field.
                string[] parts = rest.Split(' ', 2);
                return With(parts[0], o =>
                {
                    TMP_InputField field = o.GetComponent<TMP_InputField>();
                    if (field == null || !field.interactable)
                        return $"{parts[0]} can't be typed in";
                    field.text = parts.Length > 1 ? parts[1] : "";
                    // The whole text is assigned at once, not typed character by character, and
                    // then onEndEdit reports it as a finished edit.
                    field.onEndEdit.Invoke(field.text);
                    return "";
                });
            case "set":
                // As with `type`, the first word is the name and the remainder goes to SetValue
                // unparsed.
                string[] nameValue = rest.Split(' ', 2);
                return With(nameValue[0], o => SetValue(o, nameValue.Length > 1 ? nameValue[1] : ""));
            case "key":
                // Case is ignored, so "escape" gives KeyCode.Escape. The key counts as pressed
                // only during the next frame's Updates.
                if (!Enum.TryParse(rest, true, out KeyCode key))
                    return $"unknown key {rest}";
                Engine.PressKey(key);
                return "";
            case "hover":
            case "leave":
                return With(rest, o =>
                {
                    EventTrigger trigger = o.GetComponent<EventTrigger>();
                    if (trigger == null || !trigger.enabled)
                        return $"{rest} does not react to the mouse";
                    // Only hover checks for a cover; leave invokes pointerExit even on a covered
                    // object.
                    if (command == "hover" && Cover(o) is GameObject cover)
                        return $"{rest} can't be reached: {Path(cover)} blocks the pointer";
                    (command == "hover" ? trigger.pointerEnter : trigger.pointerExit).Invoke();
                    return "";
                });
            case "mouse":
                // Takes exactly two numbers, in screen coordinates; the position stays until the
                // next `mouse`.
                float[] xy = Numbers(rest);
                if (xy == null || xy.Length != 2)
                    return $"mouse needs X and Y, not {rest}";
                Engine.MoveMouse(new Vector3(xy[0], xy[1]));
                return "";
            case "wait":
                float[] seconds = Numbers(rest);
                if (seconds == null || seconds.Length != 1)
                    return $"wait needs seconds, not {rest}";
                // Seconds are rounded to whole frames: 0.5 gives 30, 0.01 gives round(0.6) = 1,
                // and 0.008 gives 0, so a very short wait runs no frame. A negative time also runs
                // none.
                int frames = (int)Math.Round(seconds[0] / FrameTime);
                // Stops once a frame has requested quitting, so no frames run after
                // Application.Quit.
                for (int i = 0; i < frames && !Quit; i++)
                    Engine.Frame(FrameTime);
                return "";
            case "quit":
                // Only sets the quit flag. Run still adds its one frame, and Program stops reading
                // after that.
                Application.Quit();
                return "";
            default:
                return $"unknown command {command}";
        }
    }

    /// <summary>
    /// The control kinds are checked in order toggle, slider, dropdown, so an object with several
    /// kinds is set only as the first. A toggle turns on only for exactly "on" or "true"
    /// (case-sensitive) and off for any other text. A slider takes the number as it is, while a
    /// dropdown takes its integer part, so "2.7" selects index 2. Other objects, or a missing
    /// number, give a message and nothing changes.
    /// </summary>
    static string SetValue(GameObject o, string value)
    {
        Slider slider = o.GetComponent<Slider>();
        TMP_Dropdown dropdown = o.GetComponent<TMP_Dropdown>();
        float[] number = Numbers(value);
        if (o.GetComponent<Toggle>() is Toggle toggle)
            toggle.isOn = value == "on" || value == "true";
        else if (slider == null && dropdown == null)
            return $"{o.name} has no value to set";
        else if (number == null || number.Length != 1)
            return $"{o.name} needs a number, not {value}";
        else if (slider != null)
            slider.value = number[0];
        else
            dropdown.value = (int)number[0];
        return "";
    }

    // The numbers a command is given, or null if one of them isn't a number.
    static float[] Numbers(string text)
    {
        // Parsing uses the invariant culture, so "0.5" reads the same in any locale. An empty text
        // gives an empty array, which callers reject by its length.
        string[] words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = new float[words.Length];
        for (int i = 0; i < words.Length; i++)
            if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]))
                return null;
        return numbers;
    }

    // What stops the pointer reaching an object: a CanvasGroup on it or above that blocks no raycasts,
    // or an active raycast Image drawn after it that is not one of its parents or children or a control's own.
    static GameObject Cover(GameObject o)
    {
        if (Blocker(o) is GameObject group)
            return group;
        // Objects come in hierarchy order: each root, then its subtree depth first. An image
        // listed after o is therefore drawn on top of it. The first such image that passes the
        // filter is the cover; if none passes, the result is null.
        List<GameObject> drawn = Engine.ActiveObjects().ToList();
        return drawn.Skip(drawn.IndexOf(o) + 1).FirstOrDefault(c => c.GetComponent<Image>() is Image image && image.isActiveAndEnabled && image.raycastTarget
            && c.GetComponent<Selectable>() == null && Blocker(c) == null && !Above(c, o) && !Above(o, c));
    }

    /// <summary>
    /// True only when parent is a strict ancestor of o. The walk starts at o's parent, so an object
    /// is never above itself.
    /// </summary>
    static bool Above(GameObject parent, GameObject o)
    {
        for (Transform t = o.transform.parent; t != null; t = t.parent)
            if (t == parent.transform)
                return true;
        return false;
    }

    /// <summary>
    /// Walks from o itself up to its root and returns the nearest object whose CanvasGroup has
    /// blocksRaycasts off, whether or not that group is enabled.
    /// </summary>
    static GameObject Blocker(GameObject o)
    {
        for (Transform t = o.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup group && !group.blocksRaycasts)
                return t.gameObject;
        return null;
    }

    string With(string name, Func<GameObject, string> action)
    {
        // When nothing matches, the action is not run and the message names what was asked for.
        GameObject found = Find(name);
        return found == null ? $"no {name} on the screen" : action(found);
    }

    // NAME is an object's name or the end of its path; NAME#2 is the second match.
    public static GameObject Find(string name)
    {
        // Matches are counted in hierarchy order among active objects only. The suffix is taken
        // only when '#' is not the first character and an integer follows it. "OK#2" is the second
        // object whose path ends in "/OK", while "#2" and "a#b" are searched as they stand. "OK#0"
        // gives the first match, because Skip treats a negative count as zero. A name must match
        // whole path segments: "Panel/OK" finds "Canvas/Panel/OK", but "K" does not find "OK".
        int index = 1;
        int hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
            name = name.Substring(0, hash);
        return Engine.ActiveObjects().Where(o => Path(o) == name || Path(o).EndsWith("/" + name)).Skip(index - 1).FirstOrDefault();
    }

    static string Path(GameObject o)
    {
        // Names from the root down are joined by '/', as in "Canvas/Panel/OK"; Find matches
        // against this form.
        return o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;
    }

    public static string Show(GameObject root)
    {
        StringBuilder screen = new StringBuilder("scene: " + Engine.activeScene + "\n");
        IEnumerable<GameObject> objects = root == null ? Engine.ActiveObjects() : Engine.Tree(root).Where(o => o.activeInHierarchy);
        foreach (GameObject o in objects)
        {
            // Objects inside a control, where the parent or anything above it has a Selectable,
            // get no line of their own. The control's line already carries its label, found
            // through GetComponentInChildren.
            if (o.transform.parent != null && o.transform.parent.gameObject.GetComponentInParent<Selectable>() != null)
                continue;
            string shown = Describe(o);
            if (shown == null)
                continue;
            float alpha = 1;
            for (Transform t = o.transform; t != null; t = t.parent)
                alpha *= t.gameObject.GetComponent<CanvasGroup>()?.alpha ?? 1;
            // Marks non-control objects with an enabled EventTrigger, the ones that `hover` and
            // `leave` act on.
            if (o.GetComponent<EventTrigger>() is EventTrigger trigger && trigger.enabled && o.GetComponent<Selectable>() == null)
                shown += " [hover]";
            // The limit is 0.995 rather than 1, so a product that would print as 1.00 is not
            // reported.
            if (alpha < 0.995f)
                shown += $" (alpha {alpha.ToString("0.00", CultureInfo.InvariantCulture)})";
            screen.Append(Path(o)).Append(": ").Append(shown).Append('\n');
        }
        return screen.ToString();
    }

    /// <summary>
    /// The first kind that fits wins, in the order button, input field, toggle, slider, dropdown,
    /// playing animation, non-empty text. Anything else gives null and is left out of Show. The
    /// label is the first TMP_Text on the object itself or, depth first, in its active children. An
    /// input field shows its placeholder only while its text is empty. An animation's age is
    /// measured on the scaled clock Time.time.
    /// </summary>
    static string Describe(GameObject o)
    {
        string state(Selectable s) => s.interactable ? "" : ", disabled";
        string label = Quote(o.GetComponentInChildren<TMP_Text>());
        if (o.GetComponent<Button>() is Button button)
            return $"[button{state(button)}] {label}";
        if (o.GetComponent<TMP_InputField>() is TMP_InputField field)
            return $"[input{state(field)}] " + (field.text != "" ? Quote(field.text) : $"(placeholder {Quote(field.placeholder as TMP_Text)})");
        if (o.GetComponent<Toggle>() is Toggle toggle)
            return $"[toggle {(toggle.isOn ? "on" : "off")}{state(toggle)}]";
        if (o.GetComponent<Slider>() is Slider slider)
            return $"[slider {slider.value.ToString("0.00", CultureInfo.InvariantCulture)}{state(slider)}]";
        if (o.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
            return $"[dropdown{state(dropdown)}] " + Quote(dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value] : "");
        if (o.GetComponent<Animator>() is Animator animator && animator.state != null)
            return $"[animation {Quote(animator.state)} since {(Time.time - animator.startedAt).ToString("0.0", CultureInfo.InvariantCulture)} s]";
        if (o.GetComponent<TMP_Text>() is TMP_Text text && text.text != "")
            return label;
        return null;
    }

    static string Quote(TMP_Text text)
    {
        if (text == null)
            return "\"\"";
        string shown = text.text;
        // A text whose mesh a script animates shows the characters that are visible so far.
        if (text.GetComponent<CanvasRenderer>()?.mesh is Mesh mesh)
        {
            Color[] colors = mesh.colors;
            string parsed = text.parsedText;
            // Each character has four vertices, so the first colour of the n-th non-whitespace
            // character is at 4 × n. The text is cut after the last such character with alpha
            // above zero, and hidden characters before it stay. For parsed text "Hi you" with H, i
            // and y visible, end is 4 and "Hi y" is shown. Characters with no colours count as
            // hidden.
            int character = 0, end = 0;
            for (int i = 0; i < parsed.Length; i++)
            {
                if (char.IsWhiteSpace(parsed[i]))
                    continue;
                if (4 * character < colors.Length && colors[4 * character].a > 0)
                    end = i + 1;
                character++;
            }
            shown = parsed.Substring(0, end);
        }
        // A style other than Normal is appended, for example {Bold}.
        return Quote(shown) + (text.fontStyle != FontStyles.Normal ? " {" + text.fontStyle + "}" : "");
    }

    static string Quote(string text)
    {
        // Line breaks become the two characters \n so that each object stays on one output line.
        return "\"" + text.Replace("\n", "\\n") + "\"";
    }
}
