// Stand-in of the iTween animation plugin: MoveTo (along a path) and ScaleTo, moving the object's
// local position and scale linearly over the given time; nothing is drawn.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutQuad }

    Vector3[] path;
    Vector3 scaleFrom, scaleTo;
    bool scaling;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        // A trailing unpaired argument is silently dropped here, whereas iTween logs an error.
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>
    /// Keys other than time, path and position, such as delay or oncomplete, are ignored here,
    /// unlike in iTween.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var t = target.AddComponent<iTween>();
        t.time = args.ContainsKey("time") ? (float)args["time"] : 1f;
        var points = args.ContainsKey("path") ? (Vector3[])args["path"] : new[] { (Vector3)args["position"] };
        t.path = new Vector3[points.Length + 1];
        t.path[0] = target.transform.localPosition;
        points.CopyTo(t.path, 1);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        var t = target.AddComponent<iTween>();
        t.time = args.ContainsKey("time") ? (float)args["time"] : 1f;
        t.scaling = true;
        t.scaleFrom = target.transform.localScale;
        t.scaleTo = (Vector3)args["scale"];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float f = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        if (scaling) transform.localScale = Vector3.Lerp(scaleFrom, scaleTo, f);
        else
        {
            float along = f * (path.Length - 1);
            int i = Mathf.Min(Mathf.FloorToInt(along), path.Length - 2);
            transform.localPosition = path.Length < 2 ? path[0] : Vector3.Lerp(path[i], path[i + 1], along - i);
        }
        if (f >= 1f) Destroy(this);
    }
}
