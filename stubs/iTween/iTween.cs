// Stand-in for iTween (global class): MoveTo along a path and Stop, the calls the game makes (DCHoverMove).
// MoveTo adds an iTween component to the target that moves it in its Update (scaled time) through "path"
// (Vector3[]) at "speed" units/s, straight between points, in local space with "islocal"; "easetype" is linear only;
// "movetopath" (default true) starts the path from the current position. "looptype" pingPong walks the path back and
// forth, none stops at the end. Stop(go) removes the tweens of that object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }
    public enum LoopType { none, pingPong }

    Vector3[] points;
    float[] acc;
    float totalTime, elapsed;
    bool isLocal, forward = true;
    LoopType loopType;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) { t.points = null; Destroy(t); }
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        t.loopType = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        Vector3[] path = (Vector3[])args["path"];
        bool fromHere = !args.ContainsKey("movetopath") || (bool)args["movetopath"];
        Vector3 here = t.isLocal ? target.transform.localPosition : target.transform.position;
        t.points = new Vector3[path.Length + (fromHere ? 1 : 0)];
        if (fromHere) t.points[0] = here;
        Array.Copy(path, 0, t.points, fromHere ? 1 : 0, path.Length);
        t.acc = new float[t.points.Length];
        for (int i = 1; i < t.points.Length; i++) t.acc[i] = t.acc[i - 1] + Vector3.Distance(t.points[i - 1], t.points[i]);
        float length = t.acc[t.acc.Length - 1];
        float speed = Convert.ToSingle(args["speed"]);
        t.totalTime = speed > 0 ? length / speed : 0f;
        t.Apply(0f);
    }

    void Update()
    {
        if (points == null) return;
        elapsed += Time.deltaTime;
        if (totalTime <= 0f || elapsed >= totalTime)
        {
            if (loopType == LoopType.none || totalTime <= 0f) { Apply(forward ? 1f : 0f); Destroy(this); points = null; return; }
            elapsed %= totalTime;
            forward = !forward;
        }
        float k = elapsed / totalTime;
        Apply(forward ? k : 1f - k);
    }

    void Apply(float k)
    {
        float dist = k * acc[acc.Length - 1];
        int i = 0;
        while (i < points.Length - 2 && dist > acc[i + 1]) i++;
        Vector3 p = points[i];
        if (points.Length > 1)
        {
            float seg = acc[i + 1] - acc[i];
            p = Vector3.Lerp(points[i], points[i + 1], seg > 0 ? (dist - acc[i]) / seg : 1f);
        }
        if (isLocal) transform.localPosition = p; else transform.position = p;
    }
}
