// Stand-in for the Unity player's main loop (no Unity engine here). The host drives it one frame at
// a time: Start, Update, tweens and clips, coroutines, OnGUI, then end-of-frame work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>Where log, scene, sound and screenshot lines go; the host prints them.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Whether the host can build the named scene.</summary>
        public static Func<string, bool> SceneExists = name => false;
        /// <summary>Builds the named scene's objects.</summary>
        public static Action<string> SceneBuilder = name => { };
        /// <summary>Runs after Update each frame (tweens, then clips).</summary>
        public static event Action Advance;
        /// <summary>Runs when a scene's objects go.</summary>
        public static event Action Unloaded;

        public static string SceneName = string.Empty;
        public static bool QuitRequested;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static string pendingLevel;
        internal static readonly List<string> pendingShots = new List<string>();
        public static int FrameCount;
        /// <summary>Host control: true after a frame that ended by loading a scene.</summary>
        public static bool JustLoaded;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
        }

        /// <summary>Host control: the scene's objects, in creation order.</summary>
        public static List<GameObject> SceneObjects { get { return new List<GameObject>(Objects); } }

        /// <summary>Host control: keeps an object out of the scene, as a prefab is.</summary>
        public static void Detach(GameObject go)
        {
            Objects.Remove(go);
            PendingStart.RemoveAll(b => b.gameObject == go);
        }

        public static void Log(string line) { Output?.Invoke(line); }

        /// <summary>Builds the first scene, as the player does at launch.</summary>
        public static bool Boot(string scene)
        {
            pendingLevel = null;
            return LoadNow(scene);
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            FrameCount++;
            JustLoaded = false;
            Time.time = (float)(FrameCount * (double)Time.deltaTime);

            foreach (MonoBehaviour b in PendingStart.ToArray())
            {
                if (b.destroyed) { PendingStart.Remove(b); continue; }
                if (!b.gameObject.activeInHierarchy) continue;
                PendingStart.Remove(b);
                b.started = true;
                Invoke(b, "Start");
            }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Invoke(b, "Update");

            Advance?.Invoke();

            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed) { routines.Remove(r); continue; }
                if (r.frame == FrameCount || Time.time < r.resumeAt - 1e-4f) continue;
                Step(r);
            }

            GUI.BeginPass();
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Invoke(b, "OnGUI");
            GUI.EndPass();

            foreach (string shot in pendingShots) Application.WriteScreenshot(shot);
            pendingShots.Clear();
            Input.EndFrame();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                JustLoaded = LoadNow(level);
            }
        }

        static bool LoadNow(string level)
        {
            if (!SceneExists(level))
            {
                Log("scene " + level + " is missing; staying in " + SceneName);
                return false;
            }
            foreach (GameObject go in Objects.ToArray()) go.DestroyNow();
            Objects.Clear();
            PendingStart.Clear();
            routines.Clear();
            Unloaded?.Invoke();
            SceneName = level;
            Log("scene " + level);
            SceneBuilder(level);
            return true;
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) return m;
            }
            return null;
        }

        internal static void Invoke(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0);
            if (m == null) return;
            object result = Call(m, b, new object[0]);
            if (result is IEnumerator e) StartRoutine(b, e);
        }

        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
        }

        /// <summary>Runs the body at once up to its first yield, then on later frames.</summary>
        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (!r.body.MoveNext()) { routines.Remove(r); return; }
            WaitForSeconds w = r.body.Current as WaitForSeconds;
            r.resumeAt = Time.time + (w != null ? w.seconds : 0f);
            r.frame = FrameCount;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            routines.RemoveAll(r => r.owner == owner);
        }
    }
}
