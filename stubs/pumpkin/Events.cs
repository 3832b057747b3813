// Stand-in for uniSWF's events (pumpkin.events): listeners per event type, no listener added twice,
// and listeners that are game objects receiving the event through SendMessage.
using System.Collections.Generic;
using UnityEngine;

namespace pumpkin.events
{
    public class CEvent
    {
        public string type;
        public object target;
        public object currentTarget;
        public CEvent(string type) { this.type = type; }
    }

    public class MouseEvent : CEvent
    {
        public const string CLICK = "click";
        public const string MOUSE_DOWN = "mouseDown";
        public const string MOUSE_LEAVE = "mouseLeave";
        public MouseEvent(string type) : base(type) { }
    }

    public class EventDispatcher
    {
        public delegate void EventCallback(CEvent e);

        readonly List<KeyValuePair<string, EventCallback>> listeners = new List<KeyValuePair<string, EventCallback>>();
        readonly List<(string type, GameObject go, string method)> objectListeners = new List<(string, GameObject, string)>();

        public void addEventListener(string type, EventCallback callback)
        {
            KeyValuePair<string, EventCallback> entry = new KeyValuePair<string, EventCallback>(type, callback);
            if (!listeners.Contains(entry)) listeners.Add(entry);
        }

        public void removeEventListener(string type, EventCallback callback)
        {
            listeners.Remove(new KeyValuePair<string, EventCallback>(type, callback));
        }

        public void addGameObjectEventListener(string type, GameObject go, string method)
        {
            if (!objectListeners.Contains((type, go, method))) objectListeners.Add((type, go, method));
        }

        public void removeGameObjectEventListener(string type, GameObject go, string method)
        {
            objectListeners.Remove((type, go, method));
        }

        /// <summary>Calls this object's listeners for the event's type, with the object as target.</summary>
        public void dispatchEvent(CEvent e)
        {
            e.target = this;
            e.currentTarget = this;
            foreach (KeyValuePair<string, EventCallback> l in listeners.ToArray())
                if (l.Key == e.type) l.Value(e);
            foreach ((string type, GameObject go, string method) in objectListeners.ToArray())
                if (type == e.type && go != null && go.transform != null) go.SendMessage(method, e);
        }
    }
}
