// Stand-in for Unity's immediate-mode GUI (RulesView, SampleInfo): GUI.Window calls its function at once,
// labels are recorded for the host's `show`, and GUILayout.Button(text) returns true in the frame after the
// host clicks that text. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUISkin : Object { }

    public class GUIStyle
    {
        public string name;
        public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
    }

    public class GUILayoutOption { }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static GUISkin skin;
        /// <summary>The labels and buttons of the last frame's OnGUI calls.</summary>
        public static List<string> shown = new List<string>();
        static List<string> drawing = new List<string>();
        static string clicked, clicking;

        /// <summary>Clicks the button with this text in the next frame.</summary>
        public static void Click(string text) { clicked = text; }

        internal static void Begin() { drawing = new List<string>(); clicking = clicked; clicked = null; }
        internal static void End() { shown = drawing; clicking = null; }
        internal static void Record(string text) { drawing.Add(text); }
        internal static bool Pressed(string text) { drawing.Add("[" + text + "]"); return text == clicking; }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            func(id);
            return clientRect;
        }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Pressed(text); }
    }
}
