// What Unity's scene files hold, built in code: objects, components, inspector values and the calls that
// buttons, fields, toggles, sliders, dropdowns and hover triggers make.
using System;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;

static class Kit
{
    // The project's one AudioMixer asset, shared by every scene.
    public static readonly AudioMixer mixer = new AudioMixer { name = "Mixer" };

    /// <summary>
    /// Field names must match the keys in Inspector.json, because JsonUtility fills fields by name;
    /// a missing key leaves its field null.
    /// </summary>
    public class Inspector
    {
        public WorkSpaceSO[] WorkSpaces;
        public CryptoCoin[] coins;
        public StockCompany[] companies;
        public string[] prompts;
    }

    public static Inspector Data()
    {
        // Reads the file again on every call. If the file is missing, ReadAllText throws.
        return JsonUtility.FromJson<Inspector>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "Data", "Inspector.json")));
    }

    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        // With no parent, the object stays at the root of the scene.
        if (parent != null)
            gameObject.transform.SetParent(parent.transform);
        // An object made inactive hides its whole subtree until something activates it.
        if (!active)
            gameObject.SetActive(false);
        return gameObject;
    }

    public static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static GameObject Panel(string name, GameObject parent, bool active = true, float alpha = 1)
    {
        GameObject panel = Obj(name, parent, active);
        // At alpha 0 a panel is invisible while still active; panels that fade in start this way.
        panel.AddComponent<CanvasGroup>().alpha = alpha;
        return panel;
    }

    // A panel that covers the screen when open: its Image stops the pointer reaching what is drawn before it.
    public static GameObject Cover(GameObject panel)
    {
        panel.AddComponent<Image>();
        return panel;
    }

    public static TMP_Text Text(string name, GameObject parent, string text = "")
    {
        TMP_Text label = Add<TMP_Text>(name, parent);
        label.text = text;
        return label;
    }

    public static void On(UnityEventBase e, UnityEngine.Object target, string method, object arg = null)
    {
        // A null arg registers the call with no argument. Any other value, including a boxed 0 or
        // false, is passed on, so Button with "ActivatePanel" and 0 sends 0.
        if (arg == null)
            e.AddPersistentListener(target, method);
        else
            e.AddPersistentListener(target, method, arg);
    }

    public static EventTrigger Hover(GameObject gameObject, UnityEngine.Object target, string enter, string exit, object enterArg = null, object exitArg = null)
    {
        EventTrigger trigger = gameObject.AddComponent<EventTrigger>();
        On(trigger.pointerEnter, target, enter, enterArg);
        On(trigger.pointerExit, target, exit, exitArg);
        return trigger;
    }

    // A button with its label, its ButtonAnimation on hover (style "", "1" or "2") and the call it makes.
    public static Button Button(string name, GameObject parent, string label, UnityEngine.Object target = null, string method = null, object arg = null, string hover = "")
    {
        Button button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        Text("Text", button.gameObject, label);
        // The hover style picks the animation methods: "" gives Hover and UnHover, and "1" gives
        // Hover1 and UnHover1.
        ButtonAnimation animation = button.gameObject.AddComponent<ButtonAnimation>();
        Hover(button.gameObject, animation, "Hover" + hover, "UnHover" + hover);
        // Without a method name the button has no click call. Callers that need its label use
        // GetComponentInChildren with TMP_Text, which finds the Text child made above.
        if (method != null)
            On(button.onClick, target, method, arg);
        return button;
    }

    public static TMP_InputField Field(string name, GameObject parent, string placeholder, UnityEngine.Object target = null, string onEndEdit = null, string onValueChanged = null)
    {
        TMP_InputField field = Add<TMP_InputField>(name, parent);
        // The placeholder is always a TMP_Text, so callers can cast field.placeholder back to it.
        field.placeholder = Text("Placeholder", field.gameObject, placeholder);
        if (onEndEdit != null)
            On(field.onEndEdit, target, onEndEdit);
        if (onValueChanged != null)
            On(field.onValueChanged, target, onValueChanged);
        return field;
    }

    public static void Set(object target, string field, object value)
    {
        // The field must exist on the target's runtime type; otherwise GetField returns null and
        // SetValue throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    // Gives each unset serialized reference of a script (a GameObject, a text, a field or any component) its own child.
    public static T Fill<T>(T script) where T : Component
    {
        // Because of DeclaredOnly, fields inherited from a base script are left alone.
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            Type type = field.FieldType;
            // Skips three kinds of field: non-public fields without SerializeField, fields already
            // set, and script references. Value-type fields always box to non-null, so they are
            // skipped too. As a result, Fill never overwrites a value given by Set and never adds
            // another script.
            if ((!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) || field.GetValue(script) != null || typeof(MonoBehaviour).IsAssignableFrom(type))
                continue;
            // The type checks run in this order, so a Button or TMP_InputField field gets a full
            // widget rather than a bare component from the last branch.
            if (type == typeof(GameObject))
                field.SetValue(script, Panel(field.Name, script.gameObject));
            else if (type == typeof(TMP_Text))
                field.SetValue(script, Text(field.Name, script.gameObject));
            else if (type == typeof(Button))
                field.SetValue(script, Button(field.Name, script.gameObject, field.Name));
            else if (type == typeof(TMP_InputField))
                field.SetValue(script, Field(field.Name, script.gameObject, ""));
            else if (type == typeof(AudioMixer))
                field.SetValue(script, mixer);
            else if (typeof(Component).IsAssignableFrom(type))
                field.SetValue(script, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(Obj(field.Name, script.gameObject), null));
        }
        return script;
    }

    public static void MainCamera()
    {
        // The camera, the Volume and SetCamera all share one object named Main Camera.
        GameObject camera = Obj("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Volume>();
        camera.AddComponent<SetCamera>();
    }

    public static void Manager(Inspector data)
    {
        // The prompts array is not given to GameManager; NewGame passes it to the prologue
        // separately.
        GameManager manager = Obj("GameManager").AddComponent<GameManager>();
        manager.WorkSpaces = data.WorkSpaces;
        manager.coins = data.coins;
        manager.companies = data.companies;
    }
}
