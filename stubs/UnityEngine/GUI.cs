// Stand-in of the game engine (Unity): the immediate-mode GUI (IMGUI: GUI, GUIStyle, GUIContent, GUISkin).
// Nothing is drawn: each frame's OnGUI pass is recorded as lines ("[Button] Ok"), and the host can click a
// button or grid entry and type into a text field; the click or text is taken in the next OnGUI pass.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class GUI
    {
        static List<string> s_lines = new List<string>(), s_shown = new List<string>();
        static List<string> s_clickables = new List<string>(), s_shownClickables = new List<string>();
        static int s_iButtons, s_iShownButtons, s_iFields, s_iShownFields;
        static bool s_bChanged;
        // clicks and typing the host asked for, taken by the next OnGUI pass
        static readonly List<string> s_pendingTexts = new List<string>();
        static readonly HashSet<int> s_pendingButtons = new HashSet<int>();
        static readonly Dictionary<int, string> s_pendingTyped = new Dictionary<int, string>();
        static GUISkin s_skin;

        static GUI() { EngineHost.EngineReset += Clear; }
        static void Clear()
        {
            s_lines.Clear(); s_shown.Clear(); s_clickables.Clear(); s_shownClickables.Clear();
            s_iButtons = s_iShownButtons = s_iFields = s_iShownFields = 0; s_bChanged = false;
            ClearPending();
            s_skin = null; tooltip = ""; contentColor = Color.white;
        }

        public static GUISkin skin { get { return s_skin ?? (s_skin = new GUISkin()); } set { s_skin = value; } }
        public static Color contentColor { get; set; } = Color.white;
        /// <summary>The tooltip of the control under the mouse, drawn so far in this pass.</summary>
        public static string tooltip { get; set; } = "";

        internal static void BeginFrame() { s_lines = new List<string>(); s_clickables = new List<string>(); s_iButtons = s_iFields = 0; tooltip = ""; }
        internal static void EndFrame()
        {
            s_bChanged = !s_lines.SequenceEqual(s_shown);
            s_shown = s_lines; s_iShownButtons = s_iButtons; s_shownClickables = s_clickables; s_iShownFields = s_iFields;
            ClearPending();
        }
        static void ClearPending() { s_pendingTexts.Clear(); s_pendingButtons.Clear(); s_pendingTyped.Clear(); }

        // ---- host side ----
        /// <summary>What the OnGUI passes showed in the last frame, one line per control.</summary>
        public static IList<string> ShownLines { get { return s_shown.AsReadOnly(); } }
        /// <summary>Whether the last frame showed other lines than the frame before.</summary>
        public static bool ShownChanged { get { return s_bChanged; } }
        /// <summary>Clicks, in the next OnGUI pass, the first button or selection-grid entry with this text shown
        /// last frame. False when none was shown.</summary>
        public static bool ClickButton(string text)
        {
            text = (text ?? "").Trim();
            if (text.Length == 0 || !s_shownClickables.Contains(text)) return false;
            s_pendingTexts.Add(text); return true;
        }
        /// <summary>Clicks, in the next OnGUI pass, the button at this order (0-based) among the buttons shown last frame.</summary>
        public static bool ClickButton(int order)
        {
            if (order < 0 || order >= s_iShownButtons) return false;
            s_pendingButtons.Add(order); return true;
        }
        /// <summary>Types into the text field or area at this order (0-based) among those shown last frame: the next
        /// OnGUI pass returns the text.</summary>
        public static bool TypeText(int order, string text)
        {
            if (order < 0 || order >= s_iShownFields) return false;
            s_pendingTyped[order] = text ?? ""; return true;
        }

        // ---- controls ----
        static void Show(string kind, string text) { s_lines.Add("[" + kind + "] " + text); }
        static Vector2 MouseGui() { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); }
        static bool MouseClick(Rect r) { return Input.GetMouseButtonUp(0) && r.Contains(MouseGui()); }

        public static void Label(Rect position, string text) { Label(position, text, null); }
        public static void Label(Rect position, string text, GUIStyle style) { Show("Label", text ?? ""); }
        public static void Box(Rect position, string text) { Show("Box", text ?? ""); }
        public static void DrawTexture(Rect position, Texture image) { Show("DrawTexture", image == null ? "" : image.name); }

        public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), null); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
        public static bool Button(Rect position, GUIContent content) { return Button(position, content, null); }
        static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            int order = s_iButtons++;
            string text = (content.text ?? "").Trim();
            s_clickables.Add(text);
            Texture bg = style == null ? null : style.normal.background;
            Show("Button", text.Length > 0 ? content.text : "#" + order + (bg == null ? "" : " " + bg.name));
            if (!string.IsNullOrEmpty(content.tooltip) && position.Contains(MouseGui())) tooltip = content.tooltip;
            bool clicked = MouseClick(position);
            if (s_pendingButtons.Remove(order)) clicked = true;
            if (text.Length > 0 && s_pendingTexts.Remove(text)) clicked = true;
            return clicked;
        }

        /// <summary>One line per entry ("*" marks the selected one); a click on an entry selects it.</summary>
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            int n = texts.Length, cols = Math.Max(1, xCount), rows = Math.Max(1, (n + cols - 1) / cols);
            float w = position.width / cols, h = position.height / rows;
            int result = selected;
            for (int i = 0; i < n; i++)
            {
                string text = (texts[i] ?? "").Trim();
                s_clickables.Add(text);
                Show("SelectionGrid", texts[i] + (i == selected ? " *" : ""));
                if (MouseClick(new Rect(position.x + (i % cols) * w, position.y + (i / cols) * h, w, h))) result = i;
                if (text.Length > 0 && s_pendingTexts.Remove(text)) result = i;
            }
            return result;
        }

        public static string TextField(Rect position, string text, int maxLength) { return Field("TextField", text, maxLength); }
        public static string TextArea(Rect position, string text, int maxLength) { return Field("TextArea", text, maxLength); }
        static string Field(string kind, string text, int maxLength)
        {
            string typed;
            if (s_pendingTyped.TryGetValue(s_iFields++, out typed)) text = typed;
            text = text ?? "";
            if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
            Show(kind, text);
            return text;
        }
    }

    /// <summary>Text, image and tooltip of a GUI control.</summary>
    public class GUIContent
    {
        public string text, tooltip;
        public Texture image;
        public GUIContent(string text) : this(text, null, "") { }
        public GUIContent(string text, string tooltip) : this(text, null, tooltip) { }
        public GUIContent(string text, Texture image, string tooltip) { this.text = text ?? ""; this.image = image; this.tooltip = tooltip ?? ""; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    [Serializable]
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    /// <summary>Look of a GUI control: data only.</summary>
    [Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
        public TextAnchor alignment;
        public int fontSize;
    }

    public sealed class GUISkin : ScriptableObject
    {
        public Font font;
    }
}
