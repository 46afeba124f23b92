// Stand-in for the iTween tweening plug-in: Hash, and MoveBy, which moves the object by x/y/z over one second
// (iTween's default time; no caller gives another) and then sends the `onComplete` message to it.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 amount, start;
    const float time = 1;
    float elapsed;
    string onComplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.amount = new Vector3(Get(args, "x"), Get(args, "y"), Get(args, "z"));
        tween.onComplete = args["onComplete"] as string;
        tween.start = target.transform.localPosition;
    }

    static float Get(Hashtable args, string key) { return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : 0; }

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.localPosition = start + amount * Mathf.Min(elapsed / time, 1);
        if (elapsed < time) return;
        Destroy(this);
        if (onComplete != null) gameObject.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
    }
}
