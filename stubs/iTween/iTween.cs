// Stand-in for iTween: a component on the target that scales, moves, shakes or runs a value over time (scaled), with delay, ease, loops and callbacks by method name.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInSine, easeOutSine, easeInOutSine, easeOutExpo, linear, spring, punch }
    public enum LoopType { none, loop, pingPong }

    enum Kind { ScaleTo, MoveBy, ValueTo, ShakePosition, ShakeRotation }
    Kind kind;
    Hashtable args;
    float duration = 1f, delay, elapsed;
    EaseType ease = EaseType.easeOutExpo;
    LoopType loop = LoopType.none;
    Vector3 from, to, amount, lastOffset;
    float valueFrom, valueTo;
    bool valueIsInt, begun, finished;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return h;
    }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.ValueTo, args); }
    public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, Kind.ShakePosition, Hash("amount", amount, "time", time)); }
    public static void ShakeRotation(GameObject target, Vector3 amount, float time) { Launch(target, Kind.ShakeRotation, Hash("amount", amount, "time", time)); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, Kind.ShakePosition, args); }

    public static void Stop(GameObject target)
    {
        foreach (var t in target.GetComponents<iTween>()) { t.finished = true; DestroyImmediate(t); }
    }
    public static void Stop() { foreach (var t in FindObjectsOfType<iTween>()) { t.finished = true; DestroyImmediate(t); } }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        var h = new Hashtable();
        foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLowerInvariant()] = e.Value;
        var t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = h;
        if (h.ContainsKey("time")) t.duration = Convert.ToSingle(h["time"]);
        if (h.ContainsKey("delay")) t.delay = Convert.ToSingle(h["delay"]);
        if (h.ContainsKey("easetype")) t.ease = h["easetype"] is EaseType et ? et : (EaseType)Enum.Parse(typeof(EaseType), h["easetype"].ToString(), true);
        if (h.ContainsKey("looptype")) t.loop = h["looptype"] is LoopType lt ? lt : (LoopType)Enum.Parse(typeof(LoopType), h["looptype"].ToString(), true);
        if (kind == Kind.ShakePosition || kind == Kind.ShakeRotation) t.ease = EaseType.linear;
    }

    void Begin()
    {
        begun = true;
        var tr = transform;
        switch (kind)
        {
            case Kind.ScaleTo:
                from = tr.localScale;
                // This stub reads only the x, y and z keys; iTween also takes a "scale" Vector3 or
                // Transform.
                to = new Vector3(Get("x", from.x), Get("y", from.y), Get("z", from.z));
                break;
            case Kind.MoveBy:
                from = Vector3.zero;
                // A "space" argument is ignored, so the move is always in Self space, which is
                // also iTween's default.
                to = new Vector3(Get("x", 0), Get("y", 0), Get("z", 0));
                break;
            case Kind.ValueTo:
                // This stub tweens only numbers; iTween's ValueTo also runs Vector2, Vector3,
                // Color and Rect values.
                valueIsInt = args["from"] is int;
                valueFrom = Convert.ToSingle(args["from"]);
                valueTo = Convert.ToSingle(args["to"]);
                break;
            default:
                amount = (Vector3)args["amount"];
                break;
        }
    }
    float Get(string key, float def) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : def; }

    void Update()
    {
        if (finished) return;
        // This stub always uses scaled time and ignores an "ignoretimescale" argument; iTween then
        // uses real time.
        float dt = Time.deltaTime;
        if (delay > 0f) { delay -= dt; if (delay > 0f) return; dt = -delay; delay = 0f; }
        if (!begun) Begin();
        elapsed += dt;
        float raw = duration <= 0f ? 1f : elapsed / duration;
        bool done = loop == LoopType.none && raw >= 1f;
        float p = loop == LoopType.none ? Mathf.Clamp01(raw) : loop == LoopType.loop ? raw % 1f : Mathf.PingPong(raw, 1f);
        Apply(Eval(p), p);
        if (done)
        {
            finished = true;
            Destroy(this);
            Callback("oncomplete", "oncompletetarget", "oncompleteparams", null);
        }
    }

    void Apply(float k, float p)
    {
        var tr = transform;
        switch (kind)
        {
            case Kind.ScaleTo: tr.localScale = from + (to - from) * k; break;
            case Kind.MoveBy:
                Vector3 now = to * k;
                tr.Translate(now - from, Space.Self);
                from = now;
                break;
            case Kind.ValueTo:
                float v = valueFrom + (valueTo - valueFrom) * k;
                Callback("onupdate", "onupdatetarget", null, valueIsInt ? (object)(int)Math.Round(v) : v);
                break;
            case Kind.ShakePosition:
                tr.localPosition -= lastOffset;
                lastOffset = p >= 1f ? Vector3.zero : new Vector3(Rand(amount.x), Rand(amount.y), Rand(amount.z)) * (1f - p);
                tr.localPosition += lastOffset;
                break;
            case Kind.ShakeRotation:
                tr.localEulerAngles -= lastOffset;
                lastOffset = p >= 1f ? Vector3.zero : new Vector3(Rand(amount.x), Rand(amount.y), Rand(amount.z)) * (1f - p);
                tr.localEulerAngles += lastOffset;
                break;
        }
    }
    static float Rand(float a) { return UnityEngine.Random.Range(-a, a); }

    float Eval(float t)
    {
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return t * (2 - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
            case EaseType.easeInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
            case EaseType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
            // spring and punch fall to the easeOutExpo curve in this stub; iTween has its own
            // curve for each.
            default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        }
    }

    void Callback(string nameKey, string targetKey, string paramsKey, object value)
    {
        if (!args.ContainsKey(nameKey)) return;
        var target = args.ContainsKey(targetKey) ? (GameObject)args[targetKey] : gameObject;
        if (paramsKey != null && args.ContainsKey(paramsKey)) value = args[paramsKey];
        target.SendMessage(args[nameKey].ToString(), value);
    }
}
