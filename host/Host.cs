// The console host: plays the Unity player's part. It builds each scene by name, runs frames,
// takes the typed commands of DESIGN.md and reports what the game prints and shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

namespace GameHost
{
    public class Host
    {
        /// <summary>Every line the game and the host printed, in order.</summary>
        public readonly List<string> Lines = new List<string>();
        public Action<string> Echo;
        public bool Quit { get { return PlayerLoop.QuitRequested; } }

        /// <summary>
        /// The hooks and the quit flag live in PlayerLoop statics, so a second Host takes them over
        /// from the first and clears any earlier quit. Scenes.Throw is also static and is read
        /// later, when 02_dice is built.
        /// </summary>
        public Host(string throwScript = "touch4")
        {
            Scenes.Throw = throwScript;
            PlayerLoop.QuitRequested = false;
            PlayerLoop.Output = Print;
            PlayerLoop.SceneExists = Scenes.Exists;
            PlayerLoop.SceneBuilder = Scenes.Build;
        }

        /// <summary>
        /// Lines keeps the whole output even when Echo is null. Echo sees each line only after it
        /// is stored.
        /// </summary>
        void Print(string line)
        {
            Lines.Add(line);
            Echo?.Invoke(line);
        }

        /// <summary>Loads the first scene and runs its first frame.</summary>
        public bool Start(string scene)
        {
            // When Boot refuses the scene, no frame runs and the caller gets false. Program then
            // exits with 1.
            if (!PlayerLoop.Boot(scene)) return false;
            PlayerLoop.Frame();
            return true;
        }

        public static string Scene { get { return PlayerLoop.SceneName; } }

        /// <summary>Runs one command; the frames it takes run before it returns, and a scene loaded
        /// by its last frame gets its first frame (its Starts) too.</summary>
        public void Do(string command)
        {
            Command(command);
            // A scene loaded during the command gets its first frame here. If each of those frames
            // loads yet another scene, the chain stops after ten extra frames, or sooner when the
            // game quits.
            for (int i = 0; i < 10 && PlayerLoop.JustLoaded && !Quit; i++) PlayerLoop.Frame();
        }

        void Command(string command)
        {
            // The command splits into at most two parts, the verb and the rest kept whole. For
            // example, "type Ann Lee" gives w = ["type", "Ann Lee"], so typed text keeps its inner
            // spaces.
            string[] w = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            // A blank line runs no frame and prints nothing.
            if (w.Length == 0) return;
            string rest = w.Length > 1 ? w[1] : string.Empty;
            switch (w[0])
            {
                case "click":
                    // Both mouse events go to the clip before the single frame runs. A missing or
                    // hidden clip prints a note and runs no frame.
                    MovieClip clip = FindClip(MovieClipOverlayCameraBehaviour.instance.stage, rest);
                    if (clip == null) { Print("no visible clip " + rest); return; }
                    clip.dispatchEvent(new MouseEvent(MouseEvent.MOUSE_DOWN));
                    clip.dispatchEvent(new MouseEvent(MouseEvent.CLICK));
                    PlayerLoop.Frame();
                    break;
                case "tap":
                    // Numbers throws a FormatException unless there are exactly two numbers.
                    // Program reports that as a bad command.
                    float[] p = Numbers(rest, 2);
                    Input.Tap(p[0], p[1]);
                    PlayerLoop.Frame();
                    break;
                case "swipe":
                    float[] s = Numbers(rest, 4);
                    // A swipe takes ten frames: Began, eight Moved steps and Ended. For "swipe 0 0
                    // 80 40" the moves go (10,5), (20,10) … (80,40), so the last move already sits
                    // on the end point.
                    const int moves = 8;
                    Input.AddTouch(s[0], s[1], TouchPhase.Began);
                    PlayerLoop.Frame();
                    for (int i = 1; i <= moves; i++)
                    {
                        Input.AddTouch(s[0] + (s[2] - s[0]) * i / moves, s[1] + (s[3] - s[1]) * i / moves, TouchPhase.Moved);
                        PlayerLoop.Frame();
                    }
                    Input.AddTouch(s[2], s[3], TouchPhase.Ended);
                    PlayerLoop.Frame();
                    break;
                case "key":
                    // The key name is matched case-insensitively. An unknown name throws
                    // ArgumentException, which Program catches. Only a key-up is sent.
                    Input.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    PlayerLoop.Frame();
                    break;
                case "type":
                    // Text goes to the most recently opened keyboard, and a frame runs so the game
                    // can read it.
                    if (TouchScreenKeyboard.Last == null) { Print("no keyboard is open"); return; }
                    TouchScreenKeyboard.Last.text = rest;
                    PlayerLoop.Frame();
                    break;
                case "wait":
                    // A count of zero or less runs no frames. The loop stops early once the game
                    // asks to quit.
                    int n = int.Parse(rest, CultureInfo.InvariantCulture);
                    for (int i = 0; i < n && !Quit; i++) PlayerLoop.Frame();
                    break;
                case "show":
                    // Show only reads state, so no frame runs.
                    Print(Show());
                    break;
                default:
                    Print("unknown command " + w[0] + " (click, tap, swipe, key, type, wait, show)");
                    break;
            }
        }

        /// <summary>
        /// Invariant culture makes "1.5" parse the same in every locale. Any count other than the
        /// expected one is a FormatException.
        /// </summary>
        static float[] Numbers(string text, int count)
        {
            string[] parts = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != count) throw new FormatException("expected " + count + " numbers");
            float[] n = new float[count];
            for (int i = 0; i < count; i++) n[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
            return n;
        }

        /// <summary>The topmost visible clip of that name whose parents are visible.</summary>
        public static MovieClip FindClip(DisplayObjectContainer root, string name)
        {
            IList<DisplayObject> children = root.Children;
            for (int i = children.Count - 1; i >= 0; i--)
            {
                if (!children[i].visible || !(children[i] is MovieClip c)) continue;
                MovieClip hit = FindClip(c, name);
                if (hit != null) return hit;
                if (c.name == name) return c;
            }
            return null;
        }

        /// <summary>The scene, the stage's visible clips, the last GUI controls and the active objects.</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("scene ").Append(Scene).Append('\n');
            ShowClips(sb, MovieClipOverlayCameraBehaviour.instance.stage, "  ");
            // These are the controls of the last completed OnGUI pass, not the current frame's.
            foreach (GUIControl c in GUI.LastControls)
                sb.Append(c.button ? "  button " : "  label ").Append('"').Append(c.text).Append("\" at ").Append(c.rect)
                  .Append(c.style != null ? " style " + c.style : string.Empty).Append('\n');
            // An active object is listed only when Describe finds text, a clip or a shown texture
            // on it.
            foreach (GameObject go in Scenes.ActiveObjects())
            {
                string what = Describe(go);
                if (what.Length > 0) sb.Append("  object ").Append(go.name).Append(what).Append('\n');
            }
            return sb.ToString().TrimEnd('\n');
        }

        /// <summary>
        /// Clips are listed in child order, first to last, the reverse of FindClip's search. Each
        /// nesting level adds two spaces of indent.
        /// </summary>
        static void ShowClips(StringBuilder sb, DisplayObjectContainer parent, string indent)
        {
            foreach (DisplayObject d in parent.Children)
            {
                if (!d.visible || !(d is MovieClip c)) continue;
                sb.Append(indent).Append("clip ").Append(c.name).Append(' ').Append(c.currentFrame).Append('\n');
                ShowClips(sb, c, indent + "  ");
            }
        }

        /// <summary>
        /// The parts are appended in a fixed order: text, then clip frame, then texture. For
        /// example, it can give ' text "Ann" texture photo 64x64'. A texture with an empty name is
        /// shown as "photo".
        /// </summary>
        static string Describe(GameObject go)
        {
            string s = string.Empty;
            TextMesh tm = go.GetComponent<TextMesh>();
            if (tm != null) s += " text \"" + tm.text + "\"";
            MovieClipBehaviour mcb = go.GetComponent<MovieClipBehaviour>();
            if (mcb != null) s += " clip " + mcb.movieClip.currentFrame;
            Renderer r = go.renderer;
            // A disabled renderer, or one with no texture, adds nothing.
            if (r != null && r.enabled && r.material.mainTexture != null)
            {
                Texture t = r.material.mainTexture;
                s += " texture " + (t.name.Length > 0 ? t.name : "photo") + " " + t.width + "x" + t.height;
            }
            return s;
        }
    }
}
