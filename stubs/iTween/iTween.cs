// Stand-in for the iTween animation library: the tweens the game starts (MoveTo, MoveBy, ScaleTo, RotateBy,
// ValueTo), run frame by frame as a component on the target, with linear, easeOutExpo and easeOutBounce.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { MoveTo, MoveBy, ScaleTo, RotateBy, ValueTo }

    Kind kind;
    Hashtable args;
    float time = 1f;
    float elapsed;
    string easeType = "easeOutExpo";
    Vector3 from, to;
    float valueFrom, valueTo;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.ValueTo, args); }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        // Only time and easetype are read from the table here. Keys such as delay, oncomplete or
        // looptype are ignored, unlike iTween, which honours them.
        if (args.Contains("time")) tween.time = Number(args["time"]);
        // The easetype here must be a string. iTween also accepts its EaseType enum, which this
        // cast rejects.
        if (args.Contains("easetype")) tween.easeType = (string)args["easetype"];
        tween.Begin();
    }

    static float Number(object value)
    {
        return System.Convert.ToSingle(value);
    }

    Vector3 Axes(Vector3 start)
    {
        return new Vector3(args.Contains("x") ? Number(args["x"]) : start.x,
                           args.Contains("y") ? Number(args["y"]) : start.y,
                           args.Contains("z") ? Number(args["z"]) : start.z);
    }

    void Begin()
    {
        switch (kind)
        {
            case Kind.MoveTo: from = transform.position; to = Axes(from); break;
            case Kind.MoveBy: from = transform.position; to = from + transform.rotation * Axes(Vector3.zero); break;
            case Kind.ScaleTo: from = transform.localScale; to = Axes(from); break;
            case Kind.RotateBy: from = transform.localEulerAngles; to = from + Axes(Vector3.zero) * 360f; break;
            case Kind.ValueTo: valueFrom = Number(args["from"]); valueTo = Number(args["to"]); break;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        float e = Ease(t);
        Vector3 v = from + (to - from) * e;
        switch (kind)
        {
            case Kind.MoveTo:
            case Kind.MoveBy: transform.position = v; break;
            case Kind.ScaleTo: transform.localScale = v; break;
            case Kind.RotateBy: transform.localEulerAngles = v; break;
            case Kind.ValueTo:
                if (args.Contains("onupdate"))
                    gameObject.SendMessage((string)args["onupdate"], valueFrom + (valueTo - valueFrom) * e, SendMessageOptions.DontRequireReceiver);
                break;
        }
        if (t >= 1f) Destroy(this);
    }

    float Ease(float t)
    {
        switch (easeType)
        {
            case "linear": return t;
            case "easeOutBounce":
                if (t < 1f / 2.75f) return 7.5625f * t * t;
                if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            // Every easetype name other than linear and easeOutBounce gets the easeOutExpo curve
            // here, unlike iTween, which has its own curve for each named type.
            default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        }
    }
}
