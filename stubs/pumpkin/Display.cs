// Stand-in for uniSWF's display list (pumpkin.display). The Flash art is missing, so every clip is
// blank: a child that the code names appears the first time it is asked for, and a timeline is as
// long as the highest frame the code has sent the clip to. Playing clips move one frame per engine
// frame and hold at their last.
using System.Collections.Generic;
using pumpkin.events;
using UnityEngine;

namespace pumpkin.display
{
    public class DisplayObject : EventDispatcher
    {
        public string name = string.Empty;
        public float x, y;
        public float scaleX = 1, scaleY = 1;
        public bool visible = true;
        public DisplayObjectContainer parent;
        public float width { get { return 0; } }
        public float height { get { return 0; } }
    }

    public class DisplayObjectContainer : DisplayObject
    {
        public bool mouseChildrenEnabled = true;
        internal readonly List<DisplayObject> children = new List<DisplayObject>();

        /// <summary>Host control: the children, bottom first.</summary>
        public IList<DisplayObject> Children { get { return children.AsReadOnly(); } }

        /// <summary>Adding a child that is already here moves it to the top.</summary>
        public DisplayObject addChild(DisplayObject child)
        {
            child.parent?.children.Remove(child);
            children.Add(child);
            child.parent = this;
            return child;
        }

        public DisplayObject removeChild(DisplayObject child)
        {
            if (child != null && children.Remove(child)) child.parent = null;
            return child;
        }
    }

    public class Stage : DisplayObjectContainer
    {
    }

    public class MovieClip : DisplayObjectContainer
    {
        static readonly List<MovieClip> clips = new List<MovieClip>();
        int frame = 1;
        int frames = 1;
        bool playing = true;

        static MovieClip()
        {
            PlayerLoop.Advance += () => { foreach (MovieClip c in clips.ToArray()) c.Advance(); };
            PlayerLoop.Unloaded += clips.Clear;
        }

        /// <summary>A blank clip for a symbol such as "swf/file.swf:Symbol", named after the symbol.</summary>
        public MovieClip(string symbol)
        {
            int colon = symbol.LastIndexOf(':');
            name = colon < 0 ? symbol : symbol.Substring(colon + 1);
            clips.Add(this);
        }

        public int currentFrame { get { return frame; } }
        public int totalFrames { get { return frames; } }
        public int getCurrentFrame() { return frame; }
        public int getTotalFrames() { return frames; }

        /// <summary>The named child; the art holds every child the code names, so a blank one is made.</summary>
        public DisplayObject getChildByName(string childName)
        {
            foreach (DisplayObject c in children) if (c.name == childName) return c;
            return addChild(new MovieClip(childName));
        }

        public void gotoAndStop(int n) { Seek(n); playing = false; }
        public void gotoAndPlay(int n) { Seek(n); playing = true; }
        public void play() { playing = true; }
        public void stop() { playing = false; }

        void Seek(int n)
        {
            frame = n < 1 ? 1 : n;
            if (frame > frames) frames = frame;
        }

        void Advance()
        {
            if (playing && frame < frames) frame++;
        }
    }
}
