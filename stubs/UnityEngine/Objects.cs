// Stand-in for Unity's scene objects: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, holding only what the game calls (plus AddComponent for the host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = string.Empty;
        /// <summary>
        /// Unity makes a destroyed object compare equal to null; this stub has no such operator, so
        /// a destroyed object stays non-null and only this flag marks it.
        /// </summary>
        internal bool destroyed;

        /// <summary>
        /// Acts at once, while Unity waits until the current update loop ends; a destroyed
        /// component is only taken off its object, with no OnDestroy as Unity would send.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c && c.gameObject != null) c.gameObject.components.Remove(c);
            if (obj != null) obj.destroyed = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name, where Unity appends "(Clone)", and an original
            // that is not a GameObject throws here instead of being copied with its object.
            GameObject copy = ((GameObject)original).CloneInto(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Gives the bare name; Unity adds the type in brackets.
        /// </summary>
        public override string ToString() { return name; }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Camera camera { get { return gameObject.camera; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        /// <summary>A copy for an instantiated object; fields are copied as they are.</summary>
        internal virtual Component CloneFor(GameObject owner)
        {
            // References to objects inside the copied hierarchy still point at the originals,
            // whereas Unity redirects them to the matching copies.
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) { Debug.Log(message); }

        public void StartCoroutine(string methodName) { StartCoroutine(methodName, null); }

        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo m = PlayerLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1)
                ?? PlayerLoop.FindMethod(GetType(), methodName, value == null ? 1 : 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return; }
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
            if (PlayerLoop.Call(m, this, args) is IEnumerator e) PlayerLoop.StartRoutine(this, e);
        }

        internal override Component CloneFor(GameObject owner)
        {
            MonoBehaviour b = (MonoBehaviour)base.CloneFor(owner);
            b.started = false;
            // No Awake runs for the copy, though Unity runs it on instantiation.
            PlayerLoop.PendingStart.Add(b);
            return b;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        /// <summary>The object's own flag; whether it counts as active depends on its parents too.</summary>
        public bool active = true;
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            PlayerLoop.Objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject gameObject { get { return this; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>Host control: adds a component, as the scene file would.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                PlayerLoop.PendingStart.Add(mb);
                MethodInfo awake = PlayerLoop.FindMethod(typeof(T), "Awake", 0);
                if (awake != null) PlayerLoop.Call(awake, mb, new object[0]);
            }
            return c;
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
        }

        public void SendMessage(string methodName) { Send(methodName, null, false); }
        public void SendMessage(string methodName, object value) { Send(methodName, value, true); }

        void Send(string methodName, object value, bool hasValue)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                MethodInfo m = (hasValue ? PlayerLoop.FindMethod(b.GetType(), methodName, 1) : null)
                    ?? PlayerLoop.FindMethod(b.GetType(), methodName, 0)
                    ?? PlayerLoop.FindMethod(b.GetType(), methodName, 1);
                if (m == null) continue;
                received = true;
                object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
                if (PlayerLoop.Call(m, b, args) is IEnumerator e) PlayerLoop.StartRoutine(b, e);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Finds an active object by name, or by a path such as "GameUI/NameField" from a root.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in PlayerLoop.Objects)
            {
                if (!go.activeInHierarchy || go.name != parts[0]) continue;
                if (parts.Length > 1 && go.transform.parent != null) continue;
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            destroyed = true;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray())
            {
                c.destroyed = true;
                if (c is MonoBehaviour b)
                {
                    PlayerLoop.StopRoutines(b);
                    if (b.started) PlayerLoop.Invoke(b, "OnDestroy");
                }
            }
            PlayerLoop.Objects.Remove(this);
            PlayerLoop.PendingStart.RemoveAll(b => b.gameObject == this);
            if (transform.parent != null) transform.parent.children.Remove(transform);
        }

        internal GameObject CloneInto(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.active = true;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components)
                if (!(c is Transform)) copy.components.Add(c.CloneFor(copy));
            foreach (Transform child in transform.children) child.gameObject.CloneInto(copy.transform);
            return copy;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        Vector3 euler;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>World position: the parent's position plus the local one.</summary>
        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike Unity, which applies the whole parent
            // transform.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>Euler angles, read back in [0, 360).</summary>
        public Vector3 localEulerAngles
        {
            get { return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)); }
            set { euler = value; }
        }

        public Quaternion rotation
        {
            // Local angles only, where Unity's rotation is the world rotation including the
            // parents'.
            get { return Quaternion.Euler(localEulerAngles.x, localEulerAngles.y, localEulerAngles.z); }
            set { euler = value.eulerAngles; }
        }

        static float Wrap(float a)
        {
            a %= 360f;
            return a < 0 ? a + 360f : a;
        }

        /// <summary>Finds a direct child by name (or a path of children), active or not.</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform hit = null;
                foreach (Transform c in t.children) if (c.gameObject.name == part) { hit = c; break; }
                if (hit == null) return null;
                t = hit;
            }
            return t;
        }

        /// <summary>Turns the object so that its forward (z) axis points at the target.</summary>
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float yaw = Mathf.Atan2(d.x, d.z) * 180f / Mathf.PI;
            float pitch = -Mathf.Atan2(d.y, (float)Math.Sqrt(d.x * d.x + d.z * d.z)) * 180f / Mathf.PI;
            euler = new Vector3(pitch, yaw, 0);
        }

        internal override Component CloneFor(GameObject owner) { return owner.transform; }
    }
}
