// Stand-in for iTween: MoveTo/ScaleTo/RotateTo over real time on the engine's frame loop, easing by name, "oncomplete" by SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    enum Kind { Move, Scale, Rotate }

    class Job
    {
        public GameObject go;
        public Kind kind;
        public Hashtable args;
        public bool local, started;
        public float created = Time.time, time;
        public Vector3 from, to;
    }

    static readonly List<Job> jobs = new List<Job>();

    static iTween()
    {
        Host.OnFrame += Update;
        Host.OnReset += () => jobs.Clear();
    }

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Start(target, Kind.Move, args);
    public static void MoveTo(GameObject target, Vector3 position, float time) => Start(target, Kind.Move, Hash("x", position.x, "y", position.y, "z", position.z, "time", time));
    public static void ScaleTo(GameObject target, Hashtable args) => Start(target, Kind.Scale, args);
    public static void RotateTo(GameObject target, Hashtable args) => Start(target, Kind.Rotate, args);

    // A new tween of the same kind on the same object replaces the running one.
    static void Start(GameObject go, Kind kind, Hashtable args)
    {
        jobs.RemoveAll(j => j.go == go && j.kind == kind);
        jobs.Add(new Job { go = go, kind = kind, args = args, local = args["islocal"] is bool b && b, time = args["time"] != null ? Convert.ToSingle(args["time"]) : 1f });
    }

    static Vector3 Get(Job j) =>
        j.kind == Kind.Scale ? j.go.transform.localScale
        : j.kind == Kind.Rotate ? DG.Tweening.Euler.Of(j.go.transform.rotation)
        : j.local ? j.go.transform.localPosition : j.go.transform.position;

    static void Set(Job j, Vector3 v)
    {
        var t = j.go.transform;
        if (j.kind == Kind.Scale) t.localScale = v;
        else if (j.kind == Kind.Rotate) t.rotation = Quaternion.Euler(v);
        else if (j.local) t.localPosition = v;
        else t.position = v;
    }

    static float Axis(Hashtable args, string key, float current) => args[key] != null ? Convert.ToSingle(args[key]) : current;

    static void Update()
    {
        foreach (var j in jobs.ToArray())
        {
            if (j.go == null) { jobs.Remove(j); continue; }
            try
            {
                if (!j.started)
                {
                    j.started = true;
                    j.from = Get(j);
                    j.to = new Vector3(Axis(j.args, "x", j.from.x), Axis(j.args, "y", j.from.y), Axis(j.args, "z", j.from.z));
                    // Rotations take the short way round on each axis.
                    if (j.kind == Kind.Rotate) j.to = j.from + new Vector3(DG.Tweening.Euler.Short(j.to.x - j.from.x), DG.Tweening.Euler.Short(j.to.y - j.from.y), DG.Tweening.Euler.Short(j.to.z - j.from.z));
                }
                float p = j.time <= 0 ? 1 : Math.Min(1f, (Time.time - j.created) / j.time);
                Set(j, j.from + (j.to - j.from) * Ease(j.args["easetype"] as string, p));
                if (p < 1) continue;
                jobs.Remove(j);
                if (j.args["oncomplete"] is string method)
                    ((j.args["oncompletetarget"] as GameObject) ?? j.go).SendMessage(method);
            }
            catch (Exception e) { jobs.Remove(j); Debug.LogException(e); }
        }
    }

    // iTween's default ease is easeOutExpo.
    static float Ease(string name, float p)
    {
        switch (name)
        {
            case "easeInOutBack":
                const float c = 1.70158f * 1.525f;
                return p < 0.5f ? (2 * p) * (2 * p) * ((c + 1) * 2 * p - c) / 2 : ((2 * p - 2) * (2 * p - 2) * ((c + 1) * (2 * p - 2) + c) + 2) / 2;
            default: return p >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * p);
        }
    }
}
