// Stand-in for TextMesh Pro (TMPro), not the real package: texts, input fields and dropdowns with the
// members the game's scripts and the console player call. Meshes hold 4 vertices per visible character.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }

    public class TMP_Text : Graphic
    {
        string content = "";
        Mesh textMesh = new Mesh();
        public FontStyles fontStyle;

        public string text
        {
            get { return content; }
            set
            {
                content = value ?? "";
                GetComponent<CanvasRenderer>()?.SetMesh(null);
            }
        }

        public Mesh mesh => textMesh;

        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        // What the text shows once its tags are laid out: <br> breaks the line, other tags are not drawn.
        public string parsedText => Regex.Replace(content.Replace("<br>", "\n"), "<[^>]*>", "");

        /// <summary>
        /// The stub builds one fixed 10 by 10 quad per non-whitespace character, all in a single
        /// row and all in the text's color. Real TextMesh Pro lays glyphs out from font metrics,
        /// line breaks and styles.
        /// </summary>
        public void ForceMeshUpdate()
        {
            int visible = parsedText.Count(c => !char.IsWhiteSpace(c));
            Vector3[] vertices = new Vector3[visible * 4];
            for (int i = 0; i < visible; i++)
            {
                vertices[4 * i] = new Vector3(10 * i, 0);
                vertices[4 * i + 1] = new Vector3(10 * i, 10);
                vertices[4 * i + 2] = new Vector3(10 * i + 10, 10);
                vertices[4 * i + 3] = new Vector3(10 * i + 10, 0);
            }
            textMesh = new Mesh { vertices = vertices, colors = Enumerable.Repeat(color, visible * 4).ToArray() };
        }
    }

    public class TMP_InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public Graphic placeholder;
        string content = "";

        public string text
        {
            get { return content; }
            set
            {
                value = value ?? "";
                if (value == content)
                    return;
                content = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class TMP_Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<string> options = new List<string>();
        int current;

        public int value
        {
            get { return current; }
            set
            {
                value = System.Math.Max(0, System.Math.Min(value, options.Count - 1));
                if (value == current)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions() { options.Clear(); }
        public void AddOptions(List<string> newOptions) { options.AddRange(newOptions); }
    }
}
