// A small replacement for the iTween tweening library, written from its callers in src/ alone:
// ScaleTo moves the target's localScale to the given scale over the given seconds of scaled time,
// then sends "oncomplete" to "oncompletetarget".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float time, elapsed;
    GameObject completeTarget;
    string complete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int index = 0; index + 1 < args.Length; index += 2)
            hash[args[index]] = args[index + 1];
        return hash;
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = (Vector3)args["scale"];
        tween.time = (float)args["time"];
        tween.completeTarget = (GameObject)args["oncompletetarget"];
        tween.complete = (string)args["oncomplete"];
    }

    void Update()
    {
        elapsed = Math.Min(elapsed + Time.deltaTime, time);
        transform.localScale = Vector3.Lerp(from, to, elapsed / time);
        if (elapsed < time)
            return;
        DestroyImmediate(this);
        if (complete != null)
            completeTarget.SendMessage(complete);
    }
}
