/*
 * Posts the collected parameters plus app_version as a form to the shared static url from a
 * coroutine, then exposes the response text or error message through public fields the caller
 * polls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameApi {
    public bool isDone = false;
    public bool isError = false;
    public string result = string.Empty;
    static public string url = string.Empty;

    Dictionary<string, string> param = new Dictionary<string, string>();

    public GameApi() {
        param = new Dictionary<string, string>();
    }

    public void AddParam(string key, object param) {
        // Dictionary.Add throws on a duplicate key, and a null value throws at ToString.
        this.param.Add (key, param.ToString ());
    }

    public IEnumerator Execute() {
        WWWForm form = new WWWForm();
        // Since app_version is added here, running Execute twice on one instance throws on the
        // duplicate key.
        AddParam ("app_version", GameDefine.app_version);
        foreach (KeyValuePair<string, string> val in param) {
            form.AddField(val.Key, val.Value);
        }

        WWW www = new WWW (url, form);
        while (!www.isDone) {
            yield return null;
        }
        isDone = true;
        if (!string.IsNullOrEmpty (www.error)) {
            result = www.error;
            isError = true;
        } else {
            result = www.text;
        }

        www.Dispose ();
        www = null;

        yield break;
    }
}
