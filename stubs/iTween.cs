// A small replacement for the iTween library: MoveTo and ScaleTo, one step a frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Action<float> step;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var from = target.transform.position;
        Add(target, args, k => target.transform.position = Vector3.Lerp(from, (Vector3)args["position"], k));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        var from = target.transform.localScale;
        Add(target, args, k => target.transform.localScale = Vector3.Lerp(from, (Vector3)args["scale"], k));
    }

    static void Add(GameObject target, Hashtable args, Action<float> step)
    {
        var tween = target.AddComponent<iTween>();
        tween.step = step;
        tween.time = (float)args["time"];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        bool done = elapsed + 1e-4f >= time;
        // Progress here is linear, unlike iTween, whose default ease is not.
        step(done ? 1 : elapsed / time);
        if (done)
        {
            Destroy(this);
        }
    }
}
