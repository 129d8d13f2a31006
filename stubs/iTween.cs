// Stand-in for iTween (outside tweening library): RotateTo, MoveTo and ScaleTo, moved frame by frame
// in scaled time by a component on the target, as the library does. A new tween of the same kind
// on an object replaces its running one.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Rotate, Move, Scale }

    Kind kind;
    Vector3 from, to;
    float duration, elapsed;
    Func<float, float> ease;

    /// <summary>Keys are read whatever their case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>To the world angles given for the axes named, the short way round.</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.eulerAngles;
        Vector3 to = Axes(from, args);
        to = new Vector3(Near(from.x, to.x), Near(from.y, to.y), Near(from.z, to.z));
        Launch(target, Kind.Rotate, from, to, args);
    }

    public static void MoveTo(GameObject target, Hashtable args) =>
        Launch(target, Kind.Move, target.transform.position, (Vector3)args["position"], args);

    public static void ScaleTo(GameObject target, Hashtable args) =>
        Launch(target, Kind.Scale, target.transform.localScale, Axes(target.transform.localScale, args), args);

    static Vector3 Axes(Vector3 v, Hashtable args) => new Vector3(
        args.Contains("x") ? Convert.ToSingle(args["x"]) : v.x,
        args.Contains("y") ? Convert.ToSingle(args["y"]) : v.y,
        args.Contains("z") ? Convert.ToSingle(args["z"]) : v.z);

    static float Near(float from, float to) => from + (((to - from) % 360f + 540f) % 360f - 180f);

    static void Launch(GameObject target, Kind kind, Vector3 from, Vector3 to, Hashtable args)
    {
        foreach (var old in target.components.OfType<iTween>().Where(t => t.kind == kind).ToList()) target.Remove(old);
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.from = from;
        tween.to = to;
        tween.duration = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.ease = Ease(args.Contains("easetype") ? args["easetype"].ToString() : "easeOutExpo");
    }

    static Func<float, float> Ease(string name)
    {
        switch (name)
        {
            case "easeInSine": return p => 1f - (float)Math.Cos(p * Math.PI / 2);
            case "easeInQuad": return p => p * p;
            case "easeOutCirc": return p => (float)Math.Sqrt(1 - (p - 1) * (p - 1));
            default: return p => 1f - (float)Math.Pow(2, -10 * p);
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float p = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
        Vector3 v = p >= 1 ? to : from + (to - from) * ease(p);
        if (kind == Kind.Rotate) transform.eulerAngles = v;
        else if (kind == Kind.Move) transform.position = v;
        else transform.localScale = v;
        if (p >= 1) gameObject.Remove(this);
    }
}
