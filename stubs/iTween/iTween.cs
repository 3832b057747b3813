// Replacement for the iTween motion library: real tweens of position, local Euler angles and scale
// on the stand-in's clock, with the easing curves, paths and callbacks the game names.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutSine, easeOutSine }

    enum Kind { Move, Rotate, Scale }

    static readonly List<iTween> tweens = new List<iTween>();

    GameObject target;
    Kind kind;
    Vector3 from, to;
    Vector3[] path;
    float time, delay, elapsed;
    EaseType ease;
    Dictionary<string, object> args;

    static iTween()
    {
        PlayerLoop.Advance += () => { foreach (iTween t in tweens.ToArray()) if (tweens.Contains(t)) t.Step(); };
        PlayerLoop.Unloaded += tweens.Clear;
    }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        // An odd count drops the last key here, while iTween's own Hash logs an error and returns
        // null.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Start(target, Kind.Move, args); }
    public static void RotateTo(GameObject target, Hashtable args) { Start(target, Kind.Rotate, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Start(target, Kind.Scale, args); }

    public static void Stop(GameObject target) { tweens.RemoveAll(t => t.target == target); }

    static void Start(GameObject target, Kind kind, Hashtable table)
    {
        Dictionary<string, object> args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in table) args[(string)e.Key] = e.Value;
        iTween t = new iTween { target = target, kind = kind, args = args };
        t.time = Number(args, "time", 1f);
        t.delay = Number(args, "delay", 0f);
        object ease = args.GetValueOrDefault("easetype");
        // With no easetype this stub eases linearly, where iTween defaults to easeOutExpo; a name
        // outside these five also falls back to linear here.
        t.ease = ease is EaseType et ? et : ease is string s && Enum.TryParse(s, out EaseType parsed) ? parsed : EaseType.linear;
        t.path = args.GetValueOrDefault("path") as Vector3[];
        Transform tr = target.transform;
        if (kind == Kind.Move) t.from = tr.position;
        else if (kind == Kind.Scale) t.from = tr.localScale;
        else t.from = tr.localEulerAngles;
        t.to = new Vector3(Number(args, "x", t.from.x), Number(args, "y", t.from.y), Number(args, "z", t.from.z));
        if (kind == Kind.Rotate)
            t.to = t.from + new Vector3(Turn(t.to.x - t.from.x), Turn(t.to.y - t.from.y), Turn(t.to.z - t.from.z));
        tweens.Add(t);
    }

    static float Number(Dictionary<string, object> args, string key, float fallback)
    {
        return args.TryGetValue(key, out object v) && v != null ? Convert.ToSingle(v) : fallback;
    }

    /// <summary>A difference of angles wrapped into [-180, 180].</summary>
    static float Turn(float d)
    {
        d %= 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    void Step()
    {
        if (target.destroyed) { tweens.Remove(this); return; }
        if (delay > 0) { delay -= Time.deltaTime; return; }
        elapsed += Time.deltaTime;
        float p = time <= 0 ? 1f : Math.Min(elapsed / time, 1f);
        Apply(p >= 1f ? 1f : Ease(p));
        if (args.TryGetValue("onupdate", out object update))
            Target("onupdatetarget").SendMessage((string)update, args.GetValueOrDefault("onupdateparams"));
        if (p < 1f) return;
        tweens.Remove(this);
        if (args.TryGetValue("oncomplete", out object complete))
        {
            if (args.ContainsKey("oncompleteparams"))
                Target("oncompletetarget").SendMessage((string)complete, args["oncompleteparams"]);
            else Target("oncompletetarget").SendMessage((string)complete);
        }
    }

    GameObject Target(string key) { return args.GetValueOrDefault(key) as GameObject ?? target; }

    void Apply(float e)
    {
        Transform tr = target.transform;
        // iTween moves along a path on a curve through its nodes, while this stub walks straight
        // segments between them.
        if (path != null && path.Length > 0) { tr.position = OnPath(e); return; }
        Vector3 v = from + (to - from) * e;
        if (kind == Kind.Move) tr.position = v;
        else if (kind == Kind.Scale) tr.localScale = v;
        else tr.localEulerAngles = v;
    }

    /// <summary>Straight through each node, the time shared by length.</summary>
    Vector3 OnPath(float e)
    {
        float total = 0;
        for (int i = 1; i < path.Length; i++) total += (path[i] - path[i - 1]).magnitude;
        float left = e * total;
        for (int i = 1; i < path.Length; i++)
        {
            float len = (path[i] - path[i - 1]).magnitude;
            if (left <= len && len > 0) return path[i - 1] + (path[i] - path[i - 1]) * (left / len);
            left -= len;
        }
        return path[path.Length - 1];
    }

    float Ease(float p)
    {
        switch (ease)
        {
            case EaseType.easeInQuad: return p * p;
            case EaseType.easeOutQuad: return -p * (p - 2);
            case EaseType.easeInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * p) - 1);
            case EaseType.easeOutSine: return (float)Math.Sin(p * Math.PI / 2);
            default: return p;
        }
    }
}
