// Stand-in for Unity's immediate-mode GUI: buttons fire on the host's tap in this frame's OnGUI
// pass, labels draw text, and the controls of the last pass are listed for the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public string name;
        public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
    }

    public class GUISkin : Object
    {
    }

    public struct GUIControl
    {
        public Rect rect;
        public string text;
        public string style;
        public bool button;
    }

    public static class GUI
    {
        public static GUISkin skin;
        /// <summary>The host's tap in this frame, y down from the top, until a button takes it.</summary>
        internal static Vector2? tap;
        static List<GUIControl> drawing = new List<GUIControl>();
        /// <summary>Host control: the controls drawn in the last OnGUI pass.</summary>
        public static List<GUIControl> LastControls = new List<GUIControl>();

        internal static void BeginPass() { drawing = new List<GUIControl>(); }
        internal static void EndPass() { LastControls = drawing; }

        public static bool Button(Rect position, string text) { return Button(position, text, null); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            drawing.Add(new GUIControl { rect = position, text = text, style = style?.name, button = true });
            if (tap == null || !position.Contains(tap.Value)) return false;
            tap = null;
            return true;
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            drawing.Add(new GUIControl { rect = position, text = text, style = style?.name });
        }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
    }
}
