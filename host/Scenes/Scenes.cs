// The scenes the host can build, found by their [Scene] name: each builds the objects its scripts
// look up, with the fields the scene's inspector sets (DESIGN.md, "Scenes").
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace GameHost
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SceneAttribute : Attribute
    {
        public readonly string Name;
        public SceneAttribute(string name) { Name = name; }
    }

    public static partial class Scenes
    {
        /// <summary>The throw script of 02_dice: touch4, touch2 or touch3.</summary>
        public static string Throw = "touch4";

        static Dictionary<string, MethodInfo> builders;

        static Dictionary<string, MethodInfo> Builders
        {
            get
            {
                if (builders == null)
                {
                    builders = new Dictionary<string, MethodInfo>();
                    foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                    {
                        SceneAttribute a = m.GetCustomAttribute<SceneAttribute>();
                        if (a != null) builders[a.Name] = m;
                    }
                }
                return builders;
            }
        }

        public static bool Exists(string name) { return Builders.ContainsKey(name); }

        public static void Build(string name)
        {
            new GameObject("MovieClipOverlayCamera").AddComponent<MovieClipOverlayCameraBehaviour>();
            Builders[name].Invoke(null, null);
        }

        public static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject go in PlayerLoop.SceneObjects) if (go.activeInHierarchy) yield return go;
        }

        /// <summary>The scene's script object: the script and an AudioSource.</summary>
        static T Script<T>(string name) where T : MonoBehaviour, new()
        {
            GameObject go = new GameObject(name);
            go.AddComponent<AudioSource>();
            return go.AddComponent<T>();
        }

        /// <summary>An object with a Renderer, under a parent when one is given.</summary>
        static GameObject Quad(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            go.AddComponent<Renderer>();
            return go;
        }

        static GameObject Child(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            return go;
        }

        [Scene("00_top")]
        static void Top() { Script<TitleScreen>("TitleScreen"); }

        [Scene("04_howto")]
        static void Howto() { Script<Howto>("Howto"); }

        [Scene("01_user_select")]
        static void UserSelect() { Script<UserSelect>("UserSelect"); }

        [Scene("03_passport_select")]
        static void PassportSelect() { Script<PassportSelect>("PassportSelect"); }
    }
}
