// Small working replacement for iTween and iTweenPath, which no package registry serves: only the
// members the game's scripts call, written from their callers and ../shared/DESIGN.md. A tween is
// a behaviour on the object it moves, so it runs in the engine's frames like any other.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>Linear is the only easing the scripts name, and the only one done.</summary>
    public enum EaseType
    {
        linear
    }

    bool scales;
    Vector3[] points;
    Vector3 fromScale, toScale;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>
    /// Moves to "position" (a Vector3, or a Transform's position now) or along "path" (point by
    /// point, at one speed), over "time" seconds.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        List<Vector3> points = new List<Vector3> { target.transform.position };
        if (args.ContainsKey("path"))
            points.AddRange((Vector3[])args["path"]);
        else
            points.Add(args["position"] is Transform t ? t.position : (Vector3)args["position"]);
        Begin(target, args, false).points = points.ToArray();
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = Begin(target, args, true);
        tween.fromScale = target.transform.localScale;
        tween.toScale = (Vector3)args["scale"];
    }

    /// <summary>A new tween ends the object's running tween of the same kind.</summary>
    static iTween Begin(GameObject target, Hashtable args, bool scales)
    {
        foreach (iTween running in target.GetComponents<iTween>())
            if (running.scales == scales)
                Destroy(running);
        iTween tween = target.AddComponent<iTween>();
        tween.scales = scales;
        tween.time = Convert.ToSingle(args["time"]);
        return tween;
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            Destroy(tween);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float done = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
        if (scales)
            transform.localScale = Vector3.Lerp(fromScale, toScale, done);
        else
            transform.position = Along(done);
        if (done >= 1)
            Destroy(this);
    }

    Vector3 Along(float done)
    {
        float length = 0;
        for (int i = 1; i < points.Length; i++)
            length += Vector3.Distance(points[i - 1], points[i]);
        float left = done * length;
        for (int i = 1; i < points.Length; i++)
        {
            float leg = Vector3.Distance(points[i - 1], points[i]);
            if (left <= leg && leg > 0)
                return Vector3.Lerp(points[i - 1], points[i], left / leg);
            left -= leg;
        }
        return points[points.Length - 1];
    }
}

/// <summary>A named path of nodes placed in the scene.</summary>
public class iTweenPath : MonoBehaviour
{
    public string pathName;
    public List<Vector3> nodes = new List<Vector3>();

    public static Vector3[] GetPath(string requestedName)
    {
        foreach (iTweenPath path in Engine.All<iTweenPath>())
            if (path.pathName == requestedName)
                return path.nodes.ToArray();
        return null;
    }
}
